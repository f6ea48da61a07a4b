/*
 * Collects extra text entries per year. createYear only builds an entry, addYear appends it, and
 * getList returns the live list; duplicate years are not checked.
 */
using System.Collections.Generic;

namespace Mibelix.Syleno.Charts.Classes
{
    [System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
    public class DataContainerZusatzinfos : Mibelix.Syleno.Charts.Interfaces.IDataContainerZusatzinfos
    {


        private List<DataItemYearZusatzinfos> _lstYears = new List<DataItemYearZusatzinfos>();

        public DataItemYearZusatzinfos createYear(int year)
        {
            DataItemYearZusatzinfos item = new DataItemYearZusatzinfos();
            item.Year = year;
            return item;
        }

        public void addYear(DataItemYearZusatzinfos year)
        {
            _lstYears.Add(year);
        }

        public List<DataItemYearZusatzinfos> getList()
        {
            return _lstYears;
        }

        public void createRandom(int year, string text1, string text2, string text3)
        {
            // Despite its name this adds nothing random. It builds one entry for the given year,
            // adds the three texts in argument order and appends it.
            DataItemYearZusatzinfos i = createYear(year);
            i.addText(text1); 
            i.addText(text2); 
            i.addText(text3); 

            addYear(i);
        }
    }
}
