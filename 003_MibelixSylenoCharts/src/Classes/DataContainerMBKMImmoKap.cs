/*
 * Holds named value pieces for the property-value and capital chart in its own piece list, not in
 * the inherited year list. Callers create one piece per value with createPiece, set its Value and
 * add it with addPiece. They then call addDataPoints2Series once per value to fill a chart series,
 * where the value type chooses the series kind and its x positions. createRandom builds one test
 * piece for each of the four charted types.
 */
using Mibelix.Syleno.Charts.Enums;
using System;
using System.Collections.Generic;
using System.Windows.Forms.DataVisualization.Charting;
using System.Windows.Forms;

namespace Mibelix.Syleno.Charts.Classes
{
    /// <summary>
    /// MB is the abbreviation for "ModulB".
    /// </summary>
    [System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
    public class DataContainerMBKMImmoKap : DataContainerBase, Interfaces.IDataContainerMBKMImmoKap
    {
        // Data
        private List<DataItemPiece> _lst = new List<DataItemPiece>();

        /// <summary>
        /// Constructor.
        /// </summary>
        public DataContainerMBKMImmoKap()
            :
            base("Immobilienwert und Kapitalvermögen", EnumDiagrammType.ModulBKMImmobilienwert2Kapitalvermoegen)
        {
        }

        /// <summary>
        /// Create a new Element.
        /// </summary>
        /// <param name="type">Type</param>
        /// <returns>Item</returns>
        public DataItemPiece createPiece(EnumDataContainerValues type)
        {
            // The piece's Text is the enum name, which get and getRiesterPiece later compare
            // against to find the piece again.
            DataItemPiece piece = new DataItemPiece();
            piece.Text = type.ToString();
            return piece;
        }

        /// <summary>
        /// This should not used
        /// </summary>
        /// <param name="year">This should not used</param>
        public void addYear(DataItemYear year)
        {
            MessageBox.Show("Not Implemented");
        }

        /// <summary>
        /// Insert an element.
        /// </summary>
        /// <param name="piece">Item</param>
        public void addPiece(DataItemPiece piece)
        {
            _lst.Add(piece);
        }

        /// <summary>
        /// List of pieces.
        /// </summary>
        /// <returns>Piece list</returns>
        public List<DataItemPiece> getList()
        {
            // Returns the piece list itself and hides the base getList. When called through a
            // DataContainerBase reference, the base year list is returned instead.
            return _lst;
        }

        /// <summary>
        /// Get the value from EnumDataContainerValues.
        /// </summary>
        /// <param name="type">EnumDataContainerValues</param>
        /// <returns>DataItemPiece</returns>
        private DataItemPiece get(EnumDataContainerValues type)
        {
            // Searches the list in order by enum name. If a type was added twice the first match
            // wins, and null comes back if it was never added.
            foreach (DataItemPiece r in _lst)
                if (r.Text.Equals(type.ToString()))
                    return r;
            return null;
        }

        /// <summary>
        /// Get the piece of riester.
        /// </summary>
        /// <returns>DataItemPiece</returns>
        public DataItemPiece getRiesterPiece()
        {
            foreach (DataItemPiece r in _lst)
                if (r.Text.Equals(EnumDataContainerValues.Riester.ToString()))
                    return r;
            return null;
        }

        /// <summary>
        /// Init Data Points from DataItemPiece.
        /// </summary>
        /// <param name="s">Series</param>
        /// <param name="type">Datatype</param>
        public void addDataPoints2Series(Series s, EnumDataContainerValues type)
        {
            // Each type sets fixed x positions. Kapitaleinsatz is a line at x 1 to 5,
            // Immobilienanteil an area at x 1 to 2, Riester an area at x 2 to 3, and
            // Kapitalvermoegen one stacked column at x 4. Any other type leaves the series
            // unchanged.
            switch (type)
            {
                // Precondition for every case: a piece of this type must have been added, or get
                // returns null and reading Value throws a NullReferenceException.
                case EnumDataContainerValues.Kapitaleinsatz:
                    // Example: a Value of 25000 gives the points (1, 25000) through (5, 25000), a
                    // level line across all piece positions.
                    for (int j = 1; j < 6; j++)
                        s.Points.Add(new DataPoint(j, get(type).Value));
                    s.BorderWidth = 3;
                    s.ChartType = SeriesChartType.Line;

                    break;
                case EnumDataContainerValues.Immobilienanteil:
                    s.Points.Add(new DataPoint(1, get(type).Value));
                    s.Points.Add(new DataPoint(2, get(type).Value));
                    s.ChartType = SeriesChartType.Area;
                    break;
                case EnumDataContainerValues.Riester:
                    s.Points.Add(new DataPoint(2, get(type).Value));
                    s.Points.Add(new DataPoint(3, get(type).Value));
                    s.ChartType = SeriesChartType.Area;
                    break;
                case EnumDataContainerValues.Kapitalvermoegen:
                    s.Points.Add(new DataPoint(4, get(type).Value));
                    s.ChartType = SeriesChartType.StackedColumn;
                    break;
            }
        }

        /// <summary>
        /// Create Random.
        /// </summary>
        public void createRandom()
        {
            Random random = new Random(); //Für Testwerte

            DataItemPiece item = null;

            item = createPiece(EnumDataContainerValues.Kapitaleinsatz);
            // The capital input is fixed at 25000, while the other three values are drawn from
            // 100000 to 199999.
            item.Value = 25000;
            addPiece(item);

            item = createPiece(EnumDataContainerValues.Immobilienanteil);
            item.Value = random.Next(100000, 200000);
            addPiece(item);

            item = createPiece(EnumDataContainerValues.Riester);
            item.Value = random.Next(100000, 200000);
            addPiece(item);

            item = createPiece(EnumDataContainerValues.Kapitalvermoegen);
            item.Value = random.Next(100000, 200000);
            addPiece(item);
        }

        public string ChartTitel
        {
            get
            {
                return chartTitle;
            }
            set
            {
                chartTitle = value;
            }
        }
    }
}
