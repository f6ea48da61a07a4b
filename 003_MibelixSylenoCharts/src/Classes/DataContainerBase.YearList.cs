/*
 * Serves as the base for the chart data containers and stores a chart title, a diagram type and an
 * ordered list of year items. Subclasses pass the title and type to the base constructor.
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
    public partial class DataContainerBase : IDataContainerBase
    {
        /// <summary>
        /// Chart Type.
        /// </summary>
        protected EnumDiagrammType _type;

        #region Members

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
