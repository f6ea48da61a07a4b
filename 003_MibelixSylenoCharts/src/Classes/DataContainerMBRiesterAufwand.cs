/*
 * Chart data container for the whole expense of a financing split into the state pension subsidy
 * and the own share, drawn as a pie. The pieces live in _lst: createPiece builds one with its text,
 * addPiece appends it. The first piece is the subsidy (the pie draws it green), so hasRiester looks
 * at that piece.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Mibelix.Syleno.Charts.Enums;
using Mibelix.Syleno.Charts.Interfaces;

namespace Mibelix.Syleno.Charts.Classes
{
    [ClassInterface(ClassInterfaceType.None)]
    public class DataContainerMBRiesterAufwand : DataContainerBase, IDataContainerMBRiesterAufwand
    {
        private List<DataItemPiece> _lst = new List<DataItemPiece>();

        public DataContainerMBRiesterAufwand()
            : base("Ihr gesamter Aufwand und Ihre Wohnriester-Förderung", EnumDiagrammType.ModulBRiester2GesamtaufwandAltogether)
        {
        }

        public DataItemPiece createPiece(String text)
        {
            DataItemPiece dip = new DataItemPiece();
            dip.Text = text;
            return dip;
        }

        public void addPiece(DataItemPiece dc)
        {
            _lst.Add(dc);
        }

        public List<DataItemPiece> getList()
        {
            return _lst;
        }

        /// <summary>
        /// True when the first piece, the subsidy, holds a value above 0 that is not double.MaxValue.
        /// </summary>
        public bool hasRiester()
        {
            return _lst.Count > 0 && _lst[0].Value > 0 && _lst[0].Value != double.MaxValue;
        }

        /// <summary>
        /// Appends the subsidy piece (exploded) and the own share, with values from 100 to 19999.
        /// </summary>
        public void createRandom()
        {
            Random rdm = new Random();
            DataItemPiece dic = createPiece("Wohnriester-Förderung");
            dic.Value = rdm.Next(100, 20000);
            dic.Exploded = true;
            addPiece(dic);
            dic = createPiece("eigener Aufwand");
            dic.Value = rdm.Next(100, 20000);
            addPiece(dic);
        }

        public String ChartTitel
        {
            set { this.chartTitle = value; }
            get { return this.chartTitle; }
        }
    }
}
