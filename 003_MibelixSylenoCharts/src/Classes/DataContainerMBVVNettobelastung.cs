/*
 * Holds chart data for the net burden diagram as a list of variants, each carrying its own yearly
 * values. The create methods only construct objects, so callers must attach them with addVariante
 * or the variant's addYear before they count. addDataPoints2Series then turns one variant's years
 * into points of a chart series. createRandom fills the container with sample data through the
 * same create and add path.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms.DataVisualization.Charting;

namespace Mibelix.Syleno.Charts.Classes
{
    /// <summary>
    /// ClassInterfaceType.None generates no class interface for COM, so COM clients reach the
    /// object only through the interfaces it implements.
    /// </summary>
    [System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
    public class DataContainerMBVVNettobelastung : Classes.DataContainerBase, Mibelix.Syleno.Charts.Interfaces.IDataContainerMBVVNettobelastung
    {

        private List<DataItemVarianteWithYears> _lst = new List<DataItemVarianteWithYears>();
        

        public DataContainerMBVVNettobelastung()
            : base("Nettobelastung", Enums.EnumDiagrammType.ModulBVVNettobelastung)
        {
        }

        public DataItemVarianteWithYears createVariante(int number, string text)
        {
            DataItemVarianteWithYears item = new DataItemVarianteWithYears();
            item.Number = number;
            item.Text= text;
            return item;
        }

        public void addVariante(DataItemVarianteWithYears dc)
        {
            _lst.Add(dc);
        }

        public List<DataItemVarianteWithYears> getList()
        {
            // Returns the live list, so changes made by the caller affect what this container
            // holds.
            return _lst;
        }
    
        public DataItemYear createYear(int year)
        {
            DataItemYear item = new DataItemYear();
            item.Year = year;
            return item;
        }

        public void addDataPoints2Series(Series s, Enums.EnumDataContainerValues type, DataItemVarianteWithYears item)
        {
            // Points go into the series in the list's order after this sort. X value and axis
            // label both come from the year, so 2021 gives a point at X 2021 labelled "2021".
            item.getYears().Sort();

            for (int i = 0; i < item.getYears().Count; i++)
            {
                DataItemYear itm = item.getYears()[i];

                DataPoint p = new DataPoint(itm.Year, itm.get(type));
                p.AxisLabel = itm.Year.ToString();
                s.Points.Add(p);
            }
        }

        public void createRandom(int startYear, int count, int countVarianten)
        {
            Random rnd = new Random();

            // createRandom(2020, 3, 2) adds variants 1 and 2, each with years 2020 to 2022.
            // Next(0, 7000) yields 0 to 6999 because the upper bound is exclusive.
            for (int i = 0; i < countVarianten ; i++)
            {
                DataItemVarianteWithYears variante = createVariante(i+1, "Variantenbezeichnung " + (i+1));

                for (int j = startYear; j < startYear + count ; j++)
                {
                    DataItemYear year = createYear(j);
                    year.add(Enums.EnumDataContainerValues.Nettobelastung, rnd.Next(0, 7000));
                    variante.addYear(year);
                }

                addVariante(variante);
            }
        }



        public string ChartTitel
        {
            get { return chartTitle; }
            set { chartTitle = value; }
        }
    }
}
