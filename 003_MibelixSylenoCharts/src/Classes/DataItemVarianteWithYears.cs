/*
 * A variant that also carries its own list of year items, appended and read back in insertion
 * order. getYears returns the live list, so changes made through it are visible here.
 */
using Mibelix.Syleno.Charts.Interfaces;
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Mibelix.Syleno.Charts.Classes
{
    [ClassInterface(ClassInterfaceType.None)]
    public class DataItemVarianteWithYears : DataItemVariante, IDataItemVarianteWithYears, IComparable
    {
        private List<DataItemYear> _lstYears = null;

        public DataItemVarianteWithYears()
            : base()
        {
            this.Number = int.MaxValue;
            this.Text = "";

            _lstYears = new List<DataItemYear>();
        }

        public void addYear(DataItemYear year)
        {
            _lstYears.Add(year);
        }

        public List<DataItemYear> getYears()
        {
            return _lstYears;
        }
    }
}
