/*
 * The extra information texts for one year, shown as the year's tooltip and printed under the
 * chart; sorts by Year through IComparable.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Mibelix.Syleno.Charts.Interfaces;

namespace Mibelix.Syleno.Charts.Classes
{
    [ClassInterface(ClassInterfaceType.None)]
    public class DataItemYearZusatzinfos : IDataItemYearZusatzinfos, IComparable
    {
        private List<string> _lstTexts = new List<string>();

        public int Year { get; set; }

        public void addText(string text)
        {
            _lstTexts.Add(text);
        }

        public List<string> getList()
        {
            return _lstTexts;
        }

        /// <summary>
        /// The texts one per line, in the order they were added.
        /// </summary>
        public string getText()
        {
            return string.Join("\n", _lstTexts);
        }

        public int CompareTo(Object other)
        {
            return Year.CompareTo(((DataItemYearZusatzinfos)other).Year);
        }
    }
}
