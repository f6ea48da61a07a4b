/*
 * The financing blocks of a clipping picture, in pie order: the chart fills in name, value and
 * colour, and the host reads them back by position (0-based) to draw its own legend.
 */
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Mibelix.Syleno.Charts.Interfaces;

namespace Mibelix.Syleno.Charts.Classes
{
    [ClassInterface(ClassInterfaceType.None)]
    public class Fremdmittelbausteine4Clipping : IFremdmittelbausteine4Clipping
    {
        private List<Fremdmittelbaustein4Clipping> _lst = new List<Fremdmittelbaustein4Clipping>();

        public void add(Fremdmittelbaustein4Clipping baustein)
        {
            _lst.Add(baustein);
        }

        public List<Fremdmittelbaustein4Clipping> getList()
        {
            return _lst;
        }

        public int count
        {
            get { return _lst.Count; }
        }

        public string getBezeichnung4Baustein(int pos)
        {
            return _lst[pos].Bezeichung;
        }

        public double getValue4Baustein(int pos)
        {
            return _lst[pos].Value;
        }

        public short getColorR4Baustein(int pos)
        {
            return _lst[pos].ColorR;
        }

        public short getColorG4Baustein(int pos)
        {
            return _lst[pos].ColorG;
        }

        public short getColorB4Baustein(int pos)
        {
            return _lst[pos].ColorB;
        }
    }
}
