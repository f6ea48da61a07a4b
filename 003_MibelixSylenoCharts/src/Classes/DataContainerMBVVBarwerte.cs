/*
 * Holds a list of variants, each mapping value kinds to amounts, and lays them out as bar-chart
 * columns where each variant takes a block of adjacent positions. has and hasEntries scan every
 * variant through the class's own enumerator to decide whether the Restschuld and Eigenkapital
 * columns exist. getColPos and addDataPoints2Series use those flags to narrow every block and
 * shift column positions. Variants must be added in display order, since actVariante indexes the
 * list directly.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms.DataVisualization.Charting;
using System.Windows.Forms;
using System.Collections;
using System.Runtime.InteropServices;
using Mibelix.Syleno.Charts.Enums;

namespace Mibelix.Syleno.Charts.Classes
{
    //Datencontainer,
    //wird verwendet für Barwertdiagramme
    //Die Anzahl der im Diagramm ausgewiesenen Variante hängt von der Anzahl der ermittelten Varianten ab.
    [ClassInterface(ClassInterfaceType.None)]
    public class DataContainerMBVVBarwerte : DataContainerBase, Charts.Interfaces.IDataContainerMBVVBarwerte, IEnumerable
    {
        // enthält eine Auflistung der Varianten
        List<DataItemVariante> _lst = new List<DataItemVariante>(); // Hier liegen die einzelnen Varianten


        public DataContainerMBVVBarwerte() : base("Barwerte", EnumDiagrammType.ModulBVVBarwerte) { }

        public DataItemVariante createVariante(int number)
        {
            var variante = new DataItemVariante();
            variante.Number = number;
            return variante;
        }

        public void addYear(DataItemYear dc)
        {
            MessageBox.Show("Not Implemented");

        }

        public void addVariante(DataItemVariante dc)
        {
            _lst.Add(dc);
        }

        /// <summary>
        /// Returns the live list, so a caller's changes also change the chart layout.
        /// </summary>
        public List<DataItemVariante> getList()
        {
            return _lst;
        }

        public bool hasEinnahmen()
        {
            return has(EnumDataContainerValues.Einnahmen);
        }

        public bool hasEntlastungen()
        {
            return has(EnumDataContainerValues.Entlastungen);
        }

        public bool hasRestschuld()
        {
            return hasEntries(EnumDataContainerValues.Restschuld);
        }
        public bool hasEigenkapital()
        {
            return hasEntries(EnumDataContainerValues.Eigenkapital);
        }

        /// <summary>
        /// A kind counts as present when at least one variant stores it; get returns
        /// double.MaxValue for kinds never added, which is the marker tested here. An empty list
        /// gives false.
        /// </summary>
        private bool has(EnumDataContainerValues value)
        {
            foreach (DataItemVariante item in this)
            {
                if (item.get(value) != double.MaxValue)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Stricter than has: a stored value must also be above zero, so a Restschuld of 0 in every
        /// variant hides that column.
        /// </summary>
        private bool hasEntries(EnumDataContainerValues value)
        {
            foreach (DataItemVariante item in this)
            {
                if (item.get(value) != double.MaxValue && item.get(value) > 0)
                {
                    return true;
                }
            }
            return false;
        }

        public void addDataPoints2Series(Series s, EnumDataContainerValues type, int actVariante)
        {
            // actVariante must be a valid index into the list, or an ArgumentOutOfRangeException
            // is thrown.
            var item = _lst[actVariante];

            //berechnen, an welcher Stelle der Wert für den aktuellen Typ steht
            int colsPerVariante = item.Count();
            // col is this kind's position inside a variant's block; the block width starts as the
            // number of kinds this variant stores and drops by one for each of Restschuld and
            // Eigenkapital lacking entries across all variants.
            int col = this.getColPos(type);

            DataPoint p = null;

            //ohne Restschuld wird die Spalte nicht im Diagramm dargestellt
            bool b = hasRestschuld();
            if (!b)
            {
                colsPerVariante--;
            }

            //ohne Eigenkapital wird die Spalte nicht im Diagramm dargestellt
            b = hasEigenkapital();
            if (!b)
            {
                colsPerVariante--;
            }

            //im Fall der ersten Variante ist eine Serie notwendig, bei weiteren Varianten müssen die zusätzlichen Spalten im Diagramm eingefügt werden
            int datenPos = col + (actVariante == 0 ? 0 : actVariante * colsPerVariante);

            // The block starts at actVariante times the width, so with width 6, variant 2 and col
            // 1 the data position is 13. Nettobarwert adds two points at that position and the
            // next; every other kind fills the whole block with the same value, each point given a
            // blank X text by SetValueXY.
            if (type != EnumDataContainerValues.Nettobarwert)
            {
                int i = datenPos;
                while (i < datenPos + colsPerVariante)
                {
                    p = new DataPoint(i, item.get(type));
                    p.SetValueXY(" ", p.YValues[0]);
                    s.Points.Add(p); i++;
                }

                // additionalCols starts at 3 and drops for each missing optional column; it picks
                // which point's Y value the variant label point takes over.
                int additionalCols = 3;
                b = hasRestschuld();
                if (!b)
                {
                    additionalCols--;
                }
                b = hasEigenkapital();
                if (!b)
                {
                    additionalCols--;
                }

                //Label Variante n muss links von den Spalten Eigenkapital und Restschuld eingefügt werden.
                b = 3 - (6 - colsPerVariante) >= 0;
                // The test amounts to colsPerVariante >= 3: width 6 puts the label on point 3,
                // width 4 on point 1, and a width below 3 falls back to point 1. These indexes
                // count from the start of s, so they hit this call's block only when s held no
                // points before.
                if (!b)
                {
                    s.Points[1].SetValueXY("Variante " + (actVariante + 1), s.Points[additionalCols].YValues[0]);
                }
                else
                {
                    s.Points[3 - (6 - colsPerVariante)].SetValueXY("Variante " + (actVariante + 1), s.Points[additionalCols].YValues[0]);

                }

            }
            else
            {
                p = new DataPoint(datenPos, item.get(type));
                p.SetValueXY(" ", p.YValues[0]);
                s.Points.Add(p);
                p = new DataPoint(datenPos + 1, item.get(type));
                p.SetValueXY(" ", p.YValues[0]);
                s.Points.Add(p);
            }

            // Only the first variant's series appears in the legend, so each value kind is listed
            // there once.
            s.IsVisibleInLegend = (actVariante == 0);
        }

        /// <summary>
        /// Each optional column missing across all variants contributes -1 and shifts later
        /// positions left. Example: without Eigenkapital, Ausgaben moves from 2 to 1 and Restschuld
        /// from 3 to 2. Nettobarwert and Eigenkapital both map to 1, and unlisted kinds to 0.
        /// </summary>
        private int getColPos(EnumDataContainerValues type)
        {
            int colEigenkapital = this.hasEigenkapital() ? 0 : -1; //Eigenkapital
            int colRestschuld = this.hasRestschuld() ? 0 : -1;
            int colEinnahmen = this.hasEinnahmen() ? 0 : -1;

            int col = 0;
            switch (type)
            {
                case EnumDataContainerValues.Nettobarwert: col = 1; break;
                case EnumDataContainerValues.Eigenkapital: col = 1; break;
                case EnumDataContainerValues.Ausgaben: col = 2 + colEigenkapital; break;
                case EnumDataContainerValues.Restschuld: col = 3 + colEigenkapital; break;
                case EnumDataContainerValues.Einnahmen: col = 4 + colEigenkapital + colRestschuld; break;
                case EnumDataContainerValues.Entlastungen: col = 5 + colEigenkapital + colRestschuld + colEinnahmen; break;

            }

            return col;
        }

        //Methode ist nur für Tests
        public void createRandomVermietung(int count)
        {
            var rand = new Random();

            for (int i = 0; i < count; i++)
            {
                var variante = createVariante(i);
                // Number is overwritten with i + 1, so sample variants are numbered from 1
                // although created with i.
                variante.Number = (i + 1);
                variante.Text = "Variante mit der Bezeichnung " + i;
                variante.add(EnumDataContainerValues.Nettobarwert, rand.Next(25000, 30000));
                variante.add(EnumDataContainerValues.Eigenkapital, rand.Next(100000, 200000));
                variante.add(EnumDataContainerValues.Ausgaben, rand.Next(100000, 200000));
                variante.add(EnumDataContainerValues.Restschuld, rand.Next(100000, 200000));
                variante.add(EnumDataContainerValues.Einnahmen, rand.Next(100000, 200000));
                // Each kind is added exactly once, since a second add for the same kind would
                // throw; these samples store all six kinds.
                variante.add(EnumDataContainerValues.Entlastungen, rand.Next(100000, 200000));

                addVariante(variante);
            }
        }

        //Methode ist nur für Tests
        public void createRandomEigennutzung(int count)
        {
            var rand = new Random();

            for (int i = 0; i < count; i++)
            {
                var variante = createVariante(i);
                variante.Number = (i + 1);
                variante.Text = "Variante mit der Bezeichnung " + i;
                variante.add(EnumDataContainerValues.Nettobarwert, rand.Next(250000, 300000));
                variante.add(EnumDataContainerValues.Eigenkapital, rand.Next(100000, 200000));
                variante.add(EnumDataContainerValues.Ausgaben, rand.Next(100000, 200000));
                // Unlike the rental samples, these store only four kinds, without Einnahmen and
                // Entlastungen.
                variante.add(EnumDataContainerValues.Restschuld, rand.Next(100000, 200000));

                addVariante(variante);
            }
        }


        /// <summary>
        /// This non-generic enumerator drives the foreach loops in has and hasEntries and yields
        /// variants in insertion order.
        /// </summary>
        IEnumerator IEnumerable.GetEnumerator()
        {
            return _lst.GetEnumerator();
        }

        /// <summary>
        /// Exposes the base title under the interface's property name.
        /// </summary>
        public string ChartTitel { get { return chartTitle; } set { chartTitle = value; } }

    }
}
