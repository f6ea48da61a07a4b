/*
 * Chart data container for financing pieces rather than yearly figures: the pieces live in _lst,
 * which addBaustein appends to, getList returns and enumeration walks. createBaustein only builds
 * a piece with its text, so the caller still has to pass it to addBaustein for it to appear.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Mibelix.Syleno.Charts.Enums;
using Mibelix.Syleno.Charts.Interfaces;
using System.Collections;
using System.Windows.Forms;

namespace Mibelix.Syleno.Charts.Classes
{
    [ClassInterface(ClassInterfaceType.None)]
    public class DataContainerMBBausteine : DataContainerBase, IDataContainerMBBausteine, IEnumerable
    {
        private List<DataItemPiece> _lst = new List<DataItemPiece>();

        public DataContainerMBBausteine()
            : base("Finanzierungsbausteine", EnumDiagrammType.ModulBFinanzierungsbausteine)
        {
        }
        public DataItemPiece createBaustein(String text)
        {
            DataItemPiece dip = new DataItemPiece();
            dip.Text = text;
            return dip;
        }

        public void addYear(DataItemYear dc)
        {
            MessageBox.Show("Not Implemented");
        }

        public void addBaustein(DataItemPiece dc)
        {
            _lst.Add(dc);
        }


        /// <summary>
        /// Returns the container's own list rather than a copy, so changes made through it change
        /// the container.
        /// </summary>
        public List<DataItemPiece> getList()
        {
            return _lst;
        }


        /// <summary>
        /// Each call appends count pieces without clearing the list; values run from 100 to 19999,
        /// and only the second piece, index 1, is marked Exploded.
        /// </summary>
        public void createRandom(int count)
        {
            Random rdm = new Random();
            for (int i = 0; i < count; i++)
            {
                DataItemPiece dic = new DataItemPiece();
                dic.Text = i == 0 ? "Eigenmittel" : "Fremdmittel " + i;
                dic.Value = rdm.Next(100, 20000);
                dic.Exploded = i == 1;
                addBaustein(dic);
            }
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return _lst.GetEnumerator();
        }

        public String ChartTitel
        {
            set { this.chartTitle = value; }
            get { return this.chartTitle; }
        }
    }
}
