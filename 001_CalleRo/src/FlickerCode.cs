using System;
using System.Drawing;
using System.Collections.Generic;
using System.Windows.Forms;

namespace CalleRo
{
    public class FlickerCode : UserControl
    {
        /* Flickercode *//*
         * Das Programm generiert den Flickerode der OptikTan.
         */
        const int HIGH = 1;		// LED ein
        const int LOW = 0;		// LED aus

        const int ST_CLK1_UP = 0;
        const int ST_CLK1_DN = 1;
        private Timer timer;
        private Orientation m_Orientation;
        private int m_FlickerSize;
        int usPos = 0;		// Positions-Pointer in Folge 
        int usState = ST_CLK1_UP;
        string data = "";

        readonly Dictionary<string, int[]> tab = new Dictionary<string, int[]>();
        bool[] showBlock = new bool[5] { true, true, true, true, true };										// diese Bausteine anzeigen

        readonly SolidBrush brushWhite = new SolidBrush(Color.White);
        readonly SolidBrush brushBlack = new SolidBrush(Color.Black);
        readonly SolidBrush brushGray = new SolidBrush(Color.LightGray);

        /* FlickerCode Constructor *//*
         * Initialisiert den Flicker
         */
        public FlickerCode()
        {
            try
            {
                InitArrays();
                InitGrafik();

                SetStyle(ControlStyles.Selectable, false);
                SetStyle(ControlStyles.UserPaint | ControlStyles.Opaque | ControlStyles.ResizeRedraw | ControlStyles.AllPaintingInWmPaint, true);
                DoubleBuffered = true;			// Use double buffering

                timer = new Timer();
                timer.Tick += new EventHandler(timer_Tick);
                timer.Interval = 50;			// 50ms
                timer.Enabled = true;			// ...and start
            }
            catch (Exception)
            {
            }
        }
        /* timer_Tick *//*
			 * Details: Treiber für Flicker
			 */

        private void timer_Tick(object sender, EventArgs e)
        {
            try
            {
                timer.Enabled = false;			// Stop timer

                switch (usState)		// State
                {		// Unterscheidung der Fälle (alle Möglichkeiten)
                    case ST_CLK1_UP:

                        SetOptTan(HIGH, data[usPos].ToString()); 
                        usState = ST_CLK1_DN;		// ...und im nächsten Step CLK0 setzen
                        break;

                    case ST_CLK1_DN:
                        SetOptTan(LOW, data[usPos].ToString()); 
                        usState = ST_CLK1_UP;		// Und im nächsten Step CLK1 setzen
                        usPos++;
                        if (usPos >= data.Length) usPos = 0;
                        break;
                }
                Invalidate();					// Refresh control
                timer.Enabled = true;			// ...and start
            }
            catch (Exception)
            {
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            if (DesignMode) return;
            float h = Height;
            float w = Width;

            float xw = w / 25;		// 120/25 = 4.8
            float xh = h / 25;		// 41/25 = 1.6
            float eckh = h / 10;
            float eckw = w / 10;


            float width;
            float heigth;

            if (Orientation == CalleRo.Orientation.Horizontal)
            {
                /* linke Breite / größere Breite */
                width = xw * 3;// Breite eines jeden Rechteckes (120 / 25 = 4.8 = 4)
                heigth = h - eckh * 2;// Höhe eines jeden Rechteckes  (41 / 25 = 1.6px = 1)
            }
            else // Orientation == vertical
            {
                width = w - eckw * 2;// Breite eines jeden Rechteckes (120 / 25 = 4.8 = 4)
                heigth = xh * 3;// Höhe eines jeden Rechteckes  (41 / 25 = 1.6px = 1)
            }

            RectangleF[] rect = new RectangleF[5];

            if (Orientation == CalleRo.Orientation.Horizontal)
            {
                // 5 Rechtecke bilden
                rect[0] = new RectangleF(xw * 1, eckh, width, heigth);
                rect[1] = new RectangleF(xw * 6, eckh, width, heigth);
                rect[2] = new RectangleF(xw * 11, eckh, width, heigth);
                rect[3] = new RectangleF(xw * 16, eckh, width, heigth);
                rect[4] = new RectangleF(xw * 21, eckh, width, heigth);
            }
            else
            {
                rect[0] = new RectangleF(eckw, xh * 21, width, heigth);
                rect[1] = new RectangleF(eckw, xh * 16, width, heigth);
                rect[2] = new RectangleF(eckw, xh * 11, width, heigth);
                rect[3] = new RectangleF(eckw, xh * 6, width, heigth);
                rect[4] = new RectangleF(eckw, xh * 1, width, heigth);
            }

            // Hintergrund schwarz zeichnen
            e.Graphics.FillRectangle(brushBlack, ClientRectangle);

            // Dreiecke für Doppel-FlickerCode zeichnen
            List<PointF[]> pts = new List<PointF[]>();

            if (Orientation == CalleRo.Orientation.Horizontal)
            {
                pts.Add(new PointF[3] {  // linkes Dreieck
                    new PointF(xw * 1     + width / 5  , 0), 
                    new PointF(xw * 1     + width      - width / 5  , 0), 
                    new PointF(xw * 1     + width/2, eckh - 3)});
                pts.Add(new PointF[3] { // rechtes Dreieck
                    new PointF(xw * 21    + width / 5  , 0), 
                    new PointF(xw * 21    + width      - width / 5 , 0), 
                    new PointF(xw * 21    + width/2, eckh - 3)});
            }
            else
            {
                pts.Add(new PointF[3] { // oberes Dreieck
                    new PointF(0, xh + heigth / 5           ), 
                    new PointF(0, xh + heigth     - heigth / 5  ),
                    new PointF(eckw - 3, xh + heigth/2)});
                pts.Add(new PointF[3] { // unteres Dreieck
                    new PointF(0, xh*21    + heigth / 5           ), 
                    new PointF(0, xh*21    + heigth     - heigth / 5), 
                    new PointF(eckw - 3, xh*21 + heigth / 2)});
            }
            foreach (PointF[] a in pts)
            {
                // Dreieck in grau zeichnen
                e.Graphics.FillPolygon(brushGray, a);
            }

            for (int i = 0; i < 5; i++)
                if (showBlock[i])
                    // Rechteck aus weißen blöcken zeichnen
                    e.Graphics.FillRectangle(brushWhite, rect[i]);
        }

        protected override void OnPaintBackground(PaintEventArgs e)
        {
            // do nothing
        }

        void InitArrays()
        {
            // Zuordnungstabelle (Lookup-Table) erzeugen
            tab.Add("0", new int[4] { 0, 0, 0, 0 });
            tab.Add("1", new int[4] { 0, 0, 0, 1 });
            tab.Add("2", new int[4] { 0, 0, 1, 0 });
            tab.Add("3", new int[4] { 0, 0, 1, 1 });
            tab.Add("4", new int[4] { 0, 1, 0, 0 });
            tab.Add("5", new int[4] { 0, 1, 0, 1 });
            tab.Add("6", new int[4] { 0, 1, 1, 0 });
            tab.Add("7", new int[4] { 0, 1, 1, 1 });
            tab.Add("8", new int[4] { 1, 0, 0, 0 });
            tab.Add("9", new int[4] { 1, 0, 0, 1 });
            tab.Add("A", new int[4] { 1, 0, 1, 0 });
            tab.Add("B", new int[4] { 1, 0, 1, 1 });
            tab.Add("C", new int[4] { 1, 1, 0, 0 });
            tab.Add("D", new int[4] { 1, 1, 0, 1 });
            tab.Add("E", new int[4] { 1, 1, 1, 0 });
            tab.Add("F", new int[4] { 1, 1, 1, 1 });
        }

        string SortBytes(string sin)
        {
            string sout = "";

            for (int i = 0; i < sin.Length; i += 2)
            {
                sout += sin.Substring(i + 1, 1) + sin.Substring(i, 1);
            }
            return sout;
        }

        void SetOptTan(int clk1, string nibble)
        {

            showBlock[0] = (clk1 == HIGH);
            showBlock[1] = (tab[nibble][3] == 1);
            showBlock[2] = (tab[nibble][2] == 1);
            showBlock[3] = (tab[nibble][1] == 1);
            showBlock[4] = (tab[nibble][0] == 1);

        }

        void InitGrafik()
        {

            /****** Startsequenz erzeugen ******/
            try
            {
                if (Global.Version == "13")
                {
                    OpticTanV3 Data = new OpticTanV3(Global.StartCode, Global.Bde1, Global.Bde2, 3);
                    data = "0FF" + SortBytes(Data.Code);
                }
                else if (Global.Version == "14")
                {
                    OpticTanV4 Data = new OpticTanV4(Global.StartCode, Global.Bde1, Global.Bde2, Global.Bde3);
                    data = "0FF" + SortBytes(Data.Code);
                }
            }
            catch (Exception) { }
        }
        // Setzt die richtige Breite bzw. Höhe anhand der Orientation und der FlickerSize
        void Resize()
        {
            if (Orientation == CalleRo.Orientation.Horizontal)
            {
                Width = FlickerSize;
                Height = (int)(Width / 1.7);
            }
            else
            {
                Height = FlickerSize;
                Width = (int)(Height / 1.7);
            }
        }

        public int FlickerSize
        {
            get { return m_FlickerSize; }
            set { 
                m_FlickerSize = value; 
                Resize(); 
            }
        }

        public CalleRo.Orientation Orientation
        {
            get { return m_Orientation; }
            set { 
                m_Orientation = value;
                int wtmp = Width;
                Width = Height;
                Height = wtmp;
                Resize();
            }
        }

        public int Interval
        {
            get { return timer.Interval; }
            set { timer.Interval = value; }
        }

    }
}
