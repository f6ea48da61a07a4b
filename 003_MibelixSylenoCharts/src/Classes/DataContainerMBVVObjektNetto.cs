/*
 * Holds one value set per variant for the object value versus net expense diagram, with each value
 * keyed by an entry of EnumDataContainerValues. Variants are built with createVariante, filled by
 * the caller and appended with addVariante. addDataPoints2Series then adds one point per stored
 * variant to a chart series, and hasRiester tells whether any variant carries a Riester value. A
 * stored value of double.MaxValue is treated as absent. The container can also be enumerated
 * directly, yielding the variants in insertion order.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms.DataVisualization.Charting;
using System.Windows.Forms;

namespace Mibelix.Syleno.Charts.Classes
{
    [System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
    public class DataContainerMBVVObjektNetto : Classes.DataContainerBase, Mibelix.Syleno.Charts.Interfaces.IDataContainerMBVVObjektNetto, System.Collections.IEnumerable
    {
        private List<DataItemVariante> _lst = new List<DataItemVariante>();
        

        public DataContainerMBVVObjektNetto()
            : base("Objektwert / Nettoaufwand", Enums.EnumDiagrammType.ModulBVVObjektwerte2Nettoaufwand)
        {
        }

        public DataItemVariante createVariante(int number)
        {
            DataItemVariante item = new DataItemVariante();
            item.Number = number; 
            return item;
        }

        public void addYear(DataItemYear dc)
        {
            MessageBox.Show("Not Implemented");
        }

        public void addVariante(DataItemVariante dc)
        {
            _lst.Add(dc);
        }

        public List<DataItemVariante> getList()
        {
            return _lst;
        }     

        public bool hasRiester()
        {
            // Returns true at the first variant whose Riester value is not double.MaxValue; an
            // empty list gives false.
            foreach (DataItemVariante variante in _lst)
            {
                if (variante.get(Enums.EnumDataContainerValues.Riester) != double.MaxValue)
                    return true;
            }

            return false;
        }
        
        public void addDataPoints2Series(Series s, Enums.EnumDataContainerValues type)
        {
            for (int i = 0; i < _lst.Count; i++)
            {
                DataItemVariante item = _lst[i];

                DataPoint p = null;
                // Each point gets X 0, so points differ only by their position in the series, one
                // per variant in list order. An absent value (double.MaxValue) is plotted as 0
                // rather than skipped, which keeps the point count equal to the variant count.
                if(item.get(type) != double.MaxValue)
                    p = new DataPoint(0, item.get(type)); 
                else
                    p = new DataPoint(0, 0); 

                s.Points.Add(p);
            }
        }
       
        public void createRandom(int count)
        {
            Random rnd = new Random();
            for (int i = 0; i < count; i++)
            {
                DataItemVariante item = createVariante(i);
                // Number is reset from i to i+1, so numbering starts at 1. Next(100, 20000) gives
                // whole values from 100 to 19999.
                item.Number = i+1;
                item.Text = "Variante mit der Bezeichnung " + i.ToString();

                item.add(Enums.EnumDataContainerValues.Objektwert, rnd.Next(100, 20000));
                item.add(Enums.EnumDataContainerValues.Objektanteil, rnd.Next(100, 20000));
                item.add(Enums.EnumDataContainerValues.Riester, rnd.Next(100, 20000));
                item.add(Enums.EnumDataContainerValues.Nettoaufwand, rnd.Next(100, 20000));
 
                addVariante(item);
            }
        }

        #region IEnumerable Members

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return _lst.GetEnumerator();
        }

        #endregion

        public string ChartTitel
        {
            get { return chartTitle; }
            set { chartTitle = value; }
        }
    }
}
