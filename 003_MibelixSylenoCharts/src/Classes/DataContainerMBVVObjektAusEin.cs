/*
 * Holds one entry per variant, each with Objektanteil, Bruttoausgaben, Einnahmen and Nettoausgaben
 * values, and turns one of these values across all variants into a chart series. Callers create
 * entries with createVariante, fill them and add them with addVariante. They then call
 * addDataPoints2Series once per value type. The container can also be walked with foreach over the
 * same list.
 */
using System;
using System.Collections.Generic;
using Mibelix.Syleno.Charts.Interfaces;
using Mibelix.Syleno.Charts.Enums;
using System.Windows.Forms.DataVisualization.Charting;

namespace Mibelix.Syleno.Charts.Classes
{
    /// <summary>
    /// ModulB Objektwert / Ausgaben / Einnahmen.
    /// </summary>
    [System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
    public class DataContainerMBVVObjektAusEin : DataContainerBase, IDataContainerMBVVObjektAusEin, System.Collections.IEnumerable

    {
        private List<DataItemVariante> _lst = new List<DataItemVariante>();

        /// <summary>
        /// Constructor.
        /// </summary>
        public DataContainerMBVVObjektAusEin()
            :
            base("Objektwert / Ausgaben / Einnahmen", EnumDiagrammType.ModulBVVObjektwert2Ausgaben2Einnahmen)
        {
        }

        /// <summary>
        /// Create a new Element.
        /// </summary>
        /// <param name="number">Index</param>
        /// <returns>DataItemVariante</returns>
        public DataItemVariante createVariante(int number)
        {
            // Number is set here, but the item is not stored until addVariante is called.
            DataItemVariante variante = new DataItemVariante();
            variante.Number = number;
            return variante;
        }

        /// <summary>
        /// Not used.
        /// </summary>
        /// <param name="dc">Not used.</param>
        public void addYear(DataItemYear dc)
        {
            System.Windows.Forms.MessageBox.Show("Not Implemented");
        }

        /// <summary>
        /// Insert an element.
        /// </summary>
        /// <param name="dc">Insert an element.</param>
        public void addVariante(DataItemVariante dc)
        {
            _lst.Add(dc);
        }

        /// <summary>
        /// List of Variants.
        /// </summary>
        /// <returns>List of Variants</returns>
        public List<DataItemVariante> getList()
        {
            return _lst;
        }

        /// <summary>
        /// Init der Datenpunkte aus DataItemVariante.
        /// </summary>
        /// <param name="s">Series</param>
        /// <param name="type">Datatype</param>
        public void addDataPoints2Series(Series s, EnumDataContainerValues type)
        {
            // Adds one point per variant in list order, so every value type yields the same number
            // of points and the series stay aligned by variant.
            for (int i = 0; i < _lst.Count; i++)
            {
                DataItemVariante varia = _lst[i];
                DataPoint point = null;

                // A value of double.MaxValue becomes 0, so values 500, MaxValue and 800 give the
                // points 500, 0 and 800. The x value is 0 for every point.
                if (varia.get(type) != double.MaxValue)
                {
                    point = new DataPoint(0, varia.get(type));
                }
                else
                {
                    point = new DataPoint(0, 0);
                }
                // Punkt hinzufuegen
                s.Points.Add(point);
            }
        }

        /// <summary>
        /// Create Random.
        /// </summary>
        public void createRandom(int count)
        {
            Random random = new Random(); //Für Testwerte
            for (int i = 0; i < count; i++)
            {
                DataItemVariante variante = createVariante(i);

                // Overrides the number from createVariante, so numbers run from 1 to count while
                // the text uses the 0-based i. A count of 3 gives the numbers 1, 2, 3 with texts
                // ending in 0, 1, 2.
                variante.Number = i + 1;
                variante.Text = "Variante mit der Bezeichnung " + i;
                // Each variant gets four values from 100 to 19999.
                variante.add(EnumDataContainerValues.Objektanteil, random.Next(100, 20000));
                variante.add(EnumDataContainerValues.Bruttoausgaben, random.Next(100, 20000));
                variante.add(EnumDataContainerValues.Einnahmen, random.Next(100, 20000));
                variante.add(EnumDataContainerValues.Nettoausgaben, random.Next(100, 20000));

                addVariante(variante);
            }
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            // Enumerates the variants in insertion order. Changing the list during a foreach
            // throws an InvalidOperationException.
            return _lst.GetEnumerator();
        }

        /// <summary>
        /// Exposes the inherited chartTitle field.
        /// </summary>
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
