/*
 * Serves as the base for the chart data containers and stores a chart title, a diagram type and an
 * ordered list of year items. Subclasses pass the title and type to the protected constructor.
 * Callers create year items with createYear, fill them and append them with addYear. getList
 * returns the stored list itself, not a copy, so changes a caller makes show up in the container.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms.DataVisualization.Charting;
using Mibelix.Syleno.Charts.Interfaces;
using Mibelix.Syleno.Charts.Enums;

namespace Mibelix.Syleno.Charts.Classes
{
    /// <summary>
    /// Kapselt alle Datencontainer.
    /// </summary>
    [System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
    public class DataContainerBase : IDataContainerBase
    {
        /// <summary>
        /// Titel.
        /// </summary>
        public string chartTitle;
        /// <summary>
        /// Chart Type.
        /// </summary>
        protected EnumDiagrammType _type;
        /// <summary>
        /// List of years.
        /// </summary>
        protected List<DataItemYear> _lstYears;

        /// <summary>
        /// Private Constructor.
        /// </summary>
        private DataContainerBase()
        {
            // Every construction runs through here via the protected constructor, so the year list
            // exists before any subclass code runs.
            _lstYears = new List<DataItemYear>();
        }

        /// <summary>
        /// Protected Constructor.
        /// </summary>
        /// <param name="title">Title of Chart</param>
        /// <param name="type">Chart Type.</param>
        protected DataContainerBase(string title, EnumDiagrammType type)
            : this()
        {
            chartTitle = title;
            _type = type;
        }

        #region Members

        /// <summary>
        /// Create a new Item.
        /// </summary>
        /// <param name="year">Year</param>
        /// <returns>Year item</returns>
        public DataItemYear createYear(int year)
        {
            // The item is only created and given its year. It is not stored until addYear is
            // called.
            DataItemYear txst = new DataItemYear();
            txst.year = year;
            return txst;
        }

        /// <summary>
        /// List of all items.
        /// </summary>
        /// <returns>List of Year</returns>
        public List<DataItemYear> getList()
        {
            return _lstYears;
        }

        /// <summary>
        /// Inserts an Item.
        /// </summary>
        /// <param name="year">Year</param>
        public void addYear(DataItemYear year)
        {
            // Appends without checking for duplicate years, and the list keeps insertion order.
            _lstYears.Add(year);
        }

        #endregion Members
    }
}
