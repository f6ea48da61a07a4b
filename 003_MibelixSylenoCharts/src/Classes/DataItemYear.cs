/*
 * Holds one year's figures keyed by EnumDataContainerValues and sorts by Year through IComparable.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Mibelix.Syleno.Charts.Enums;
using Mibelix.Syleno.Charts.Interfaces;

namespace Mibelix.Syleno.Charts.Classes
{
    [ClassInterface(ClassInterfaceType.None)]
    public class DataItemYear : IDataItemYear, IComparable
    {
        #region Variables
        private Dictionary<EnumDataContainerValues, Double> dic = new Dictionary<EnumDataContainerValues, Double>();
        #endregion

        #region Properties
        public int Year
        {
            get; set;
        }
        #endregion

        #region Methods
        /// <summary>
        /// Dictionary.Add throws for a key already present, so each value type can be set only once
        /// per year.
        /// </summary>
        public void add(EnumDataContainerValues type, Double value)
        {
            dic.Add(type, value);
        }

        /// <summary>
        /// Throws for a key never added, hence contains; rounds to two decimals, so 1234.5678 reads
        /// as 1234.57.
        /// </summary>
        public Double get(EnumDataContainerValues type)
        {
            return Math.Round(dic[type], 2);
        }

        public Boolean contains(EnumDataContainerValues type)
        {
            return dic.ContainsKey(type);
        }

        /// <summary>
        /// Orders by Year only; other must be a DataItemYear or the cast throws.
        /// </summary>
        public int CompareTo(Object other)
        {
            return Year.CompareTo(((DataItemYear)other).Year);
        }
        #endregion
    }
}
