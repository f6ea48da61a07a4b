/*
 * Holds four growth values, total and yearly for Eigentuemer and for MieterAnleger, as named
 * pieces in its own list. It also keeps a DataType that defaults to percent. Pieces are made with
 * createPiece, given a Value and added with addPiece. addDataPoints2Series then turns one value
 * type into a two-point segment of a series, and createRandom supplies test values for all four.
 */
using System;
using System.Collections.Generic;
using Mibelix.Syleno.Charts.Interfaces;
using Mibelix.Syleno.Charts.Enums;
using System.Windows.Forms.DataVisualization.Charting;

namespace Mibelix.Syleno.Charts.Classes
{
    /// <summary>
    /// MBKM Zuwachs
    /// </summary>
    [System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
    public class DataContainerMBKMZuwachs : DataContainerBase, IDataContainerMBKMZuwachsVerglZins
    {
        /// <summary>
        /// Set to Percent by the constructor, and setDataType writes the same property. This class
        /// only stores the value; it does not change the points produced.
        /// </summary>
        public EnumDataType DataType { get; set; }

        private List<DataItemPiece> _lst = new List<DataItemPiece>();

        /// <summary>
        /// Constructor.
        /// </summary>
        public DataContainerMBKMZuwachs()
            :
            base("Wertzuwachs", EnumDiagrammType.ModulBKMZuwachs)
        {
            DataType = EnumDataType.Percent;
        }

        public void setDataType(EnumDataType type)
        {
            DataType = type;
        }

        public DataItemPiece createPiece(EnumDataContainerValues type)
        {
            DataItemPiece piece = new DataItemPiece();
            piece.Text = type.ToString();
            return piece;
        }

        public void addYear(DataItemYear year)
        {
            //nicht benötigt
            System.Windows.Forms.MessageBox.Show("Not Implemented");
        }

        public void addPiece(DataItemPiece piece)
        {
            _lst.Add(piece);
        }

        public List<DataItemPiece> getList()
        {
            // Returns the piece list itself, hiding the base getList that returns the inherited
            // year list.
            return _lst;
        }

        private DataItemPiece get(EnumDataContainerValues type)
        {
            // Finds the first piece whose Text equals the enum name, and returns null if none was
            // added.
            foreach (DataItemPiece r in _lst)
                if (r.Text.Equals(type.ToString()))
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
            // Each type draws a flat segment between two fixed x positions. No chart type is set
            // here, so the series settings of the caller apply. A piece of the type must be added
            // first, or reading Value on null throws.
            switch (type)
            {
                // Eigentuemer segments cover x 1 to 3 and MieterAnleger segments x 4 to 6, leaving
                // x 3 to 4 empty between the pairs. For example, Eigentuemer total 40 and yearly 5
                // give (1,40),(2,40) and (2,5),(3,5).
                case EnumDataContainerValues.ZuwachsInsgesamtEigentuemer:
                    s.Points.Add(new DataPoint(1, get(type).Value));
                    s.Points.Add(new DataPoint(2, get(type).Value));
                    break;
                case EnumDataContainerValues.ZuwachsJaehrlichEigentuemer:
                    s.Points.Add(new DataPoint(2, get(type).Value));
                    s.Points.Add(new DataPoint(3, get(type).Value));
                    break;
                case EnumDataContainerValues.ZuwachsInsgesamtMieterAnleger:
                    s.Points.Add(new DataPoint(4, get(type).Value));
                    s.Points.Add(new DataPoint(5, get(type).Value));
                    break;
                case EnumDataContainerValues.ZuwachsJaehrlichMieterAnleger:
                    s.Points.Add(new DataPoint(5, get(type).Value));
                    s.Points.Add(new DataPoint(6, get(type).Value));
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

            item = createPiece(EnumDataContainerValues.ZuwachsInsgesamtEigentuemer);
            // Test values range from 1 to 99, matching the percent default.
            item.Value = random.Next(1, 100);
            addPiece(item);

            item = createPiece(EnumDataContainerValues.ZuwachsJaehrlichEigentuemer);
            item.Value = random.Next(1, 100);
            addPiece(item);

            item = createPiece(EnumDataContainerValues.ZuwachsInsgesamtMieterAnleger);
            item.Value = random.Next(1, 100);
            addPiece(item);

            item = createPiece(EnumDataContainerValues.ZuwachsJaehrlichMieterAnleger);
            item.Value = random.Next(1, 100);
            addPiece(item);
        }

        public string ChartTitel
        {
            get
            {
                return this.chartTitle;
            }
            set
            {
                this.chartTitle = value;
            }
        }
    }
}
