using System;
using System.Linq;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;
using System.Drawing;
using Mibelix.Syleno.Charts.Enums;

namespace Mibelix.Syleno.Charts.Classes
{
	public class FillHandler
	{
		public bool blackAndWhite 
		{ 
			get { return _blackAndWhite; } 
			set { _blackAndWhite = value; }
		} 
		private Boolean _blackAndWhite = false;

		public bool withoutFirstYear 
		{ 
			get { return _withoutFirstYear; } 
			set { _withoutFirstYear = value; }
		} 
		private Boolean _withoutFirstYear = false;
		
		public string Currency 
		{ 
			get { 
				return _currency;
			} 
			set { 
				_currency = value;
				if (null != _seriesHdl)
				{
					_seriesHdl.Currency = _currency;
				}
			}
		} 
		private string _currency = null;
		#region Fields

		const String BRUTTOBELASTUNG = "Bruttobelastung";
		const String NETTOBELASTUNG = "Nettobelastung";
		const String NETTOEINKOMMEN = "Nettoeinkommen";
		const String STEUERVORTEIL = "Steuervorteil";
		const String ABSCHREIBUNG = "Abschreibung";
		const String GESAMTZINSEN = "Gesamtzinsen";
		const String GESAMTTILGUNG = "Gesamttilgung";
		const String GESAMTAUSGABEN = "Gesamtausgaben";
		const String RESTSCHULD = "Restschuld";
		const String OBJEKTWERT = "Objektwert";
		const String GESAMTBELASTUNG = "Gesamtbelastung";
		const String ZINSEN = "Zinsen";
		const String TILGUNG = "Tilgung";

		const String ZINSEN_JAEHRLICH = "Zinsen jährlich";
		const String TILGUNG_JAEHRLICH = "Tilgung jährlich";
		const String TILGUNG_EIGENE_JAEHRLICH = "eigener Tilgungsanteil jährlich";
		const String TILGUNG_RIESTER_JAEHRLICH = "Tilgungsanteil Wohnriester jährlich";
		const String FINANZIERUNGSBAUSTEINE = "Finanzierungsbausteine";
		const String OBJEKTWERT_AM_ENDE = "Objektwert am Ende der Finanzierung";
		const String OBJEKTANTEIL_AM_ENDE = "bezahlter Objektanteil am Ende der Finanzierung";
		const String RIESTER_GESAMT = "Gesamtbetrag Wohnriester-Förderung";
		const String NETTOAUFWAND_GESAMT = "gesamter Nettoaufwand über alle Jahre";
		
		public static string NETTO_BARWERT = "Netto Barwert";
		const String EIGENKAPITAL_BARWERT = "Barwert Eigenkapital";
		const String AUSGABEN_BARWERT = "Barwert Ausgaben";
		const String RESTSCHULD_BARWERT = "Barwert Restschuld";
		const String EINNAHMEN_BARWERT = "Barwert Einnahmen";
		const String ENTLASTUNGEN_BARWERT = "Barwert Entlastungen";

		const String EMPTY1 = "empty1";
		const String EMPTY2 = "empty2";
		const String BRUTTO_AUSGABEN = "Bruttoausgaben";
		const String EINNAHMEN = "Einnahmen";
		const String NETTO_AUSGABEN = "Nettoausgaben";
		const String RIESTER = "Wohnriester-Förderung";
		const String RIESTER_ZULAGE = "Wohnriester Zulage";
		const String RIESTER_AUFWAND = "Wohnriester-Förderung";
		const String RIESTER_LAUFZEIT_OHNE = "Restschuld des Darlehens ohne Wohnriester-Förderung";
		const String RIESTER_LAUFZEIT_MIT = "Restschuld des Darlehen mit Wohnriester-Förderung";
		const String MIETEINNAHMEN = "Mieteinnahmen";
		const String STEUERNACHZAHLUNGEN = "Steuernachzahlungen";

		const String IMMOBILIENWERT = "Immobilienwert";
		const String KAPITALEINSATZ = "Kapitaleinsatz";
		const String IMMOBILIENANTEIL = "Immobilienanteil";
		const String KAPITALVERMOEGEN = "Kapitalvermögen";
		const String ZUWACHS_INSGESAMT_EIGENTUEMER = "Wertzuwachs insgesamt für Eigentümer";
		const String ZUWACHS_INSGESAMT_MIETER = "Wertzuwachs insgesamt für Mieter";
		const String ZUWACHS_INSGESAMT_ANLEGER = "Wertzuwachs insgesamt für Anleger";
		const String ZUWACHS_JAEHRLICH_EIGENTUEMER = "Wertzuwachs jährlich für Eigentümer";
		const String ZUWACHS_JAEHRLICH_MIETER = "Wertzuwachs jährlich für Mieter";
		const String ZUWACHS_JAEHRLICH_ANLEGER = "Wertzuwachs jährlich für Anleger";

		SeriesHandler _seriesHdl = new SeriesHandler();
		protected Font _fntChartTitle = new Font("Arial", 12);

		#endregion


		#region fill dataContainer into Series

		/// <summary>
		/// Koordinaten: laufende Jahre - monatliche Bruttobelastung
		/// </summary>
		/// <param name="chart"></param>
		/// <param name="dc"></param>
		public void fillAsBruttobelastung(Chart chart, DataContainerBruttobelastung dc)
		{
			suspend(chart, dc);
			Series series = _seriesHdl.createSerie(BRUTTOBELASTUNG, EnumSeriesColors.Red, blackAndWhite);
			dc.addDataPoints2Series(series, EnumDataContainerValues.Bruttobelastung);
			chart.Series.Add(series);
			this.checkFirstYear(series, withoutFirstYear);
			resume(chart);
		}//fillAsBruttobelastung


		/// <summary>
		/// Koordinaten: laufende Jahre - monatliche Auszahlung
		/// </summary>
		/// <param name="chart"></param>
		/// <param name="dc"></param>
		public void fillAsNettobelastung(Chart chart, DataContainerNettobelastung dc)
		{
			suspend(chart, dc);
			Series series = _seriesHdl.createSerie(NETTOBELASTUNG, EnumSeriesColors.Blue, blackAndWhite);
			dc.addDataPoints2Series(series, EnumDataContainerValues.Nettobelastung);
			chart.Series.Add(series);
			this.blowUpDataPoints(chart);
			this.checkFirstYear(series, withoutFirstYear);
			resume(chart);
		}//fillAsNettobelastung


		/// <summary>
		/// Koordinaten: laufende Jahre - monatliche Auszahlung
		/// </summary>
		/// <param name="chart"></param>
		/// <param name="dc"></param>
		public void fillAsNettoeinkommen(Chart chart, DataContainerNettoeinkommen dc)
		{
			suspend(chart, dc);
			Series series = _seriesHdl.createSerie(NETTOEINKOMMEN, EnumSeriesColors.Green, blackAndWhite);
			dc.addDataPoints2Series(series, EnumDataContainerValues.Nettoeinkommen);
			chart.Series.Add(series);
			this.blowUpDataPoints(chart);
			this.checkFirstYear(series, withoutFirstYear);
			resume(chart);
		}//fillAsNettoeinkommen


		/// <summary>
		/// Koordinaten: laufende Jahre - monatlichen Steuervorteil
		/// </summary>
		/// <param name="chart"></param>
		/// <param name="dc"></param>
		public void fillAsSteuervorteil(Chart chart, DataContainerSteuervorteil dc)
		{
			suspend(chart, dc);
			Series series = _seriesHdl.createSerie(STEUERVORTEIL, EnumSeriesColors.Green, blackAndWhite);
			dc.addDataPoints2Series(series, EnumDataContainerValues.Steuervorteil);
			chart.Series.Add(series);
			this.blowUpDataPoints(chart);
			this.checkFirstYear(series, withoutFirstYear);
			resume(chart);
		}//fillAsSteuervorteil


		/// <summary>
		/// Koordinaten: laufende Jahre - Abschreibung
		/// </summary>
		/// <param name="chart"></param>
		/// <param name="dc"></param>
		public void fillAsAbschreibung(Chart chart, DataContainerAbschreibung dc)
		{
			suspend(chart, dc);
			Series series = _seriesHdl.createSerie(ABSCHREIBUNG, EnumSeriesColors.Orange, blackAndWhite);
			dc.addDataPoints2Series(series, EnumDataContainerValues.Abschreibung);
			chart.Series.Add(series);
			this.blowUpDataPoints(chart);
			this.checkFirstYear(series, withoutFirstYear);
			resume(chart);
		}//fillAsAbschreibung


		/// <summary>
		/// Koordinaten: laufende Jahre - jährliche Zinsen
		/// </summary>
		/// <param name="chart"></param>
		/// <param name="dc"></param>
		public void fillAsGesamtzinsen(Chart chart, DataContainerGesamtzinsen dc)
		{
			suspend(chart, dc);
			Series series = _seriesHdl.createSerie(GESAMTZINSEN, EnumSeriesColors.Red, blackAndWhite);
			dc.addDataPoints2Series(series, EnumDataContainerValues.Zinsen);
			chart.Series.Add(series);
			this.blowUpDataPoints(chart);
			this.checkFirstYear(series, withoutFirstYear);
			resume(chart);
		}//fillAsGesamtzinsen


		/// <summary>
		/// Koordinaten: laufende Jahre - jährliche Tilgung
		/// </summary>
		/// <param name="chart"></param>
		/// <param name="dc"></param>
		public void fillAsGesamttilgung(Chart chart, DataContainerGesamttilgung dc)
		{
			suspend(chart, dc);
			Series series = _seriesHdl.createSerie(GESAMTTILGUNG, EnumSeriesColors.Blue, blackAndWhite);
			dc.addDataPoints2Series(series, EnumDataContainerValues.Tilgung);
			chart.Series.Add(series);
			this.checkFirstYear(series, withoutFirstYear);
			resume(chart);
		}//fillAsGesamttilgung


		/// <summary>
		/// Koordinaten: laufende Jahre - jährliche Ausgaben
		/// </summary>
		/// <param name="chart"></param>
		/// <param name="dc"></param>
		public void fillAsGesamtausgaben(Chart chart, DataContainerGesamtausgaben dc)
		{
			suspend(chart, dc);
			Series series = _seriesHdl.createSerie(GESAMTAUSGABEN, EnumSeriesColors.Red, blackAndWhite);
			dc.addDataPoints2Series(series, EnumDataContainerValues.Gesamtausgaben);
			chart.Series.Add(series);
			this.checkFirstYear(series, withoutFirstYear);
			resume(chart);
		}//fillAsGesamtausgaben


		/// <summary>
		/// Koordinaten: laufende Jahre - jährliche Restschuld
		/// </summary>
		/// <param name="chart"></param>
		/// <param name="dc"></param>
		public void fillAsRestschuld(Chart chart, DataContainerRestschuld dc)
		{
			suspend(chart, dc);
			Series series = _seriesHdl.createSerie(RESTSCHULD, EnumSeriesColors.Blue, blackAndWhite);
			dc.addDataPoints2Series(series, EnumDataContainerValues.Restschuld);
			chart.Series.Add(series);
			this.checkFirstYear(series, withoutFirstYear);
			resume(chart);
		}//fillAsRestschuld

		/// <summary>
		/// Koordinaten: laufende Jahre - jährliche Restschuld mit Zinsbindung
		/// </summary>
		/// <param name="chart"></param>
		/// <param name="dc"></param>
		/// <remarks>Anmerkung: diasses Chart wird nur noch für Mehrbelastung in Zibi benötigt! Diese enthält NUR eine Restschuld</remarks>
		public void fillAsRestschuldZibi(Chart chart, DataContainerMBRestschuldZibi dc)
		{
			suspend(chart, dc);
			Series series = _seriesHdl.createSerie(RESTSCHULD, EnumSeriesColors.Green, blackAndWhite);
			dc.addDataPoints2Series(series, EnumDataContainerValues.Restschuld);
			chart.Series.Add(series);
			// den ersten WErt wegschneiden
			this.checkFirstYear(series, withoutFirstYear);

			// Legende mit Ende der Sollzinsbindung (2.RSB)
			chart.Legends.Clear();
			chart.Legends.Add(new ChartHelper(chart).initLegend("Legende"));
			if (!blackAndWhite)
			{
				chart.Legends[0].CustomItems.Add(new LegendItem()
				{
					Color = System.Drawing.Color.Orange,
					Name = "Ende der Sollzinsbindung",
					BorderColor = System.Drawing.Color.Orange					
				});
			}
			else
			{
				chart.Legends[0].CustomItems.Add(new LegendItem()
				{
					Color = System.Drawing.Color.Black,
					Name = "Ende der Sollzinsbindung",
					BorderColor = System.Drawing.Color.Black
				});
			}
			resume(chart);
		}


		/// <summary>
		/// Koordinaten: laufende Jahre - Objektwert am Ende des Jahres
		/// </summary>
		/// <param name="chart"></param>
		/// <param name="dc"></param>
		public void fillAsObjektwert(Chart chart, DataContainerObjektwert dc)
		{
			suspend(chart, dc);
			Series series = _seriesHdl.createSerie(OBJEKTWERT, EnumSeriesColors.Green, blackAndWhite);
			dc.addDataPoints2Series(series, EnumDataContainerValues.Objektwert);
			chart.Series.Add(series);
			this.checkFirstYear(series, withoutFirstYear);
			resume(chart);
		}//fillAsObjektwert


		/// <summary>
		/// Koordinaten: laufende Jahre - Werte: monatliche Auszahlung + monatliche Bruttobelastung
		/// </summary>
		/// <param name="chart"></param>
		/// <param name="dc"></param>
		public void fillAsBruttoNetto(Chart chart, DataContainerBruttoNetto dc)
		{
			suspend(chart, dc);

			Series series = _seriesHdl.createSerie(BRUTTOBELASTUNG, EnumSeriesColors.Red, blackAndWhite);
			dc.addDataPoints2Series(series, EnumDataContainerValues.Bruttobelastung);
			chart.Series.Add(series);
			this.checkFirstYear(series, withoutFirstYear);

			series = _seriesHdl.createSerie(NETTOBELASTUNG, EnumSeriesColors.Blue, blackAndWhite);
			dc.addDataPoints2Series(series, EnumDataContainerValues.Nettobelastung);
			chart.Series.Add(series);
			this.checkFirstYear(series, withoutFirstYear);
			this.blowUpDataPoints(chart);
			resume(chart);
		}//fillAsBruttoNetto


		/// <summary>
		/// Koordinaten: laufende Jahre - Werte: monatliches Nettoeinkommen + monatliche Bruttobelastung
		/// </summary>
		/// <param name="chart"></param>
		/// <param name="dc"></param>
		public void fillAsNettoBrutto(Chart chart, DataContainerNettoBrutto dc)
		{
			suspend(chart, dc);

			Series series = _seriesHdl.createSerie(NETTOEINKOMMEN, EnumSeriesColors.Green, blackAndWhite);
			dc.addDataPoints2Series(series, EnumDataContainerValues.Nettoeinkommen);
			chart.Series.Add(series);
			this.checkFirstYear(series, withoutFirstYear);

			series = _seriesHdl.createSerie(BRUTTOBELASTUNG, EnumSeriesColors.Red, blackAndWhite);
			dc.addDataPoints2Series(series, EnumDataContainerValues.Bruttobelastung);
			chart.Series.Add(series);
			this.checkFirstYear(series, withoutFirstYear);
			this.blowUpDataPoints(chart);
			resume(chart);
		}//fillAsNettoBrutto


		/// <summary>
		/// Koordinaten: laufende Jahre - Werte: monatliches Nettoeinkommen + monatliche Nettobelastung
		/// </summary>
		/// <param name="chart"></param>
		/// <param name="dc"></param>
		public void fillAsNettoNetto(Chart chart, DataContainerNettoNetto dc)
		{
			suspend(chart, dc);

			Series series = _seriesHdl.createSerie(NETTOEINKOMMEN, EnumSeriesColors.Green, blackAndWhite);
			dc.addDataPoints2Series(series, EnumDataContainerValues.Nettoeinkommen);
			chart.Series.Add(series);
			this.checkFirstYear(series, withoutFirstYear);

			series = _seriesHdl.createSerie(NETTOBELASTUNG, EnumSeriesColors.Blue, blackAndWhite);
			dc.addDataPoints2Series(series, EnumDataContainerValues.Nettobelastung);
			chart.Series.Add(series);
			this.checkFirstYear(series, withoutFirstYear);
			this.blowUpDataPoints(chart);
			resume(chart);
		}//fillAsNettoNetto


		/// <summary>
		/// Koordinaten: laufende Jahre - Werte: monatliches Nettoeinkommen + monatliche Nettobelastung + monatliche Bruttobelastung
		/// </summary>
		/// <param name="chart"></param>
		/// <param name="dc"></param>
		public void fillAsNettoBruttoNetto(Chart chart, DataContainerNettoBruttoNetto dc)
		{
			suspend(chart, dc);

			Series series = _seriesHdl.createSerie(NETTOEINKOMMEN, EnumSeriesColors.Green, blackAndWhite);
			dc.addDataPoints2Series(series, EnumDataContainerValues.Nettoeinkommen);
			chart.Series.Add(series);
			this.checkFirstYear(series, withoutFirstYear);

			series = _seriesHdl.createSerie(BRUTTOBELASTUNG, EnumSeriesColors.Red, blackAndWhite);
			dc.addDataPoints2Series(series, EnumDataContainerValues.Bruttobelastung);
			chart.Series.Add(series);
			this.checkFirstYear(series, withoutFirstYear);

			series = _seriesHdl.createSerie(NETTOBELASTUNG, EnumSeriesColors.Blue, blackAndWhite);
			dc.addDataPoints2Series(series, EnumDataContainerValues.Nettobelastung);
			chart.Series.Add(series);
			this.checkFirstYear(series, withoutFirstYear);
			this.blowUpDataPoints(chart);
			resume(chart);
		}//fillAsNettoBruttoNetto


		/// <summary>
		/// Koordinaten: laufende Jahre - Werte: Gesamtbelastung + Zinsen + Tilgung
		/// </summary>
		/// <param name="chart"></param>
		/// <param name="dc"></param>
		public void fillAsGesamtZinsTilgung(Chart chart, DataContainerGesamtZinsTilgung dc)
		{
			suspend(chart, dc);

			Series series = _seriesHdl.createSerie(GESAMTBELASTUNG, EnumSeriesColors.Red, blackAndWhite);
			dc.addDataPoints2Series(series, EnumDataContainerValues.Gesamtbelastung);
			chart.Series.Add(series);
			this.checkFirstYear(series, withoutFirstYear);

			series = _seriesHdl.createSerie(ZINSEN, EnumSeriesColors.Blue, blackAndWhite);
			dc.addDataPoints2Series(series, EnumDataContainerValues.Zinsen);
			chart.Series.Add(series);
			this.checkFirstYear(series, withoutFirstYear);

			series = _seriesHdl.createSerie(TILGUNG, EnumSeriesColors.Green, blackAndWhite);
			dc.addDataPoints2Series(series, EnumDataContainerValues.Tilgung);
			chart.Series.Add(series);
			this.checkFirstYear(series, withoutFirstYear);
			this.blowUpDataPoints(chart);
			resume(chart);
		}//fillAsGesamtZinsTilgung


		/// <summary>
		/// Koordinaten: Finanzierungsbausteine werden als Anteil dargestellt
		/// </summary>
		/// <param name="chart"></param>
		/// <param name="dc"></param>
		/// <param name="cameFromClipping">wird vom Clipping aufgerufen, wenn wahr, wird kein Text im Chart dargestellt (nur Legende)</param>
		/// <param name="fbClipping">gefüllte Finanzierungsbausteine für Übergabe ans Clipping</param>
		public void fillAsMBBausteine(Chart chart, DataContainerMBBausteine dc, bool cameFromClipping = false, Fremdmittelbausteine4Clipping fbClipping = null)
		{
			suspend(chart, dc);

			Series series = _seriesHdl.createSerie(FINANZIERUNGSBAUSTEINE, EnumSeriesColors.Orange, blackAndWhite);
			series.BackGradientStyle = GradientStyle.None;

			List<string> labels = new List<string>();
			List<double> values = new List<double>();

			//Alle einzelnen DataItems durchlaufen
			for (int i = 0; i < dc.getList().Count; i++)
			{
				DataItemPiece pieceItem = dc.getList()[i];

				//wenn vom Clipping aufgerufen, wird kein Text im Chart dargestellt (nur Legende), fremdmittebausteine aber zwischengelagert.
				if (cameFromClipping)
				{
					labels.Add("");
					Fremdmittelbaustein4Clipping fmb = new Fremdmittelbaustein4Clipping();
					fmb.Bezeichung	= pieceItem.Text;
					fmb.Value		= pieceItem.Value;
					fbClipping.add(fmb);
				}
				else
				{
					labels.Add(pieceItem.Text);
				}
				values.Add(pieceItem.Value);
			}//for			

			//Daten aus dem DataContainer in die Series rüberholen
			series.Points.DataBindXY(labels.ToArray(), new System.Collections.IEnumerable[] { values.ToArray() });

			//die DataBindXY() methode produziert nur mist
			for (int i = 0; i < dc.getList().Count; i++)
			{
				DataItemPiece pieceItem = dc.getList()[i];
				DataPoint pt = series.Points[i];

				//Beschriftung
				pt.Label = (cameFromClipping ? "" : pieceItem.Text);

				//farbe
				pt.Color = getSeriesColorByIndex(i);
				if (cameFromClipping)
				{
					fbClipping.getList()[i].ColorRGB = pt.Color;
				}
				//Darstellung separieren
				if (pieceItem.Exploded)
				{
					pt.CustomProperties = "Exploded = true";
				}
			}//for
			//Fertig... 
			chart.Series.Add(series);
			resume(chart);
		}//fillAsMBBausteine

		
		/// <summary>
		/// Koordinaten: Jährliche Summe von Zinsen + Tilgung
		/// </summary>
		/// <param name="chart"></param>
		/// <param name="dc"></param>
		public void fillAsFremdmittel(Chart chart, DataContainerFremdmittel dc)
		{
			suspend(chart, dc);

			Series series = _seriesHdl.createSerie(TILGUNG_JAEHRLICH, EnumSeriesColors.Blue, blackAndWhite);
			dc.addDataPoints2Series(series, EnumDataContainerValues.Tilgung);
			chart.Series.Add(series);
			this.checkFirstYear(series, withoutFirstYear);

			series = _seriesHdl.createSerie(ZINSEN_JAEHRLICH, EnumSeriesColors.Red, blackAndWhite);
			dc.addDataPoints2Series(series, EnumDataContainerValues.Zinsen);
			chart.Series.Add(series);
			this.checkFirstYear(series, withoutFirstYear);
			this.blowUpDataPoints(chart);
			resume(chart);
		}//fillAsFremdmittel
		
		/// <summary>
		/// Koordinaten: Jährliche Summe von Zinsen + Tilgung
		/// </summary>
		/// <param name="chart"></param>
		/// <param name="dc"></param>
		public void fillAsFremdmittelRiester(Chart chart, DataContainerFremdmittelRiester dc)
		{
			suspend(chart, dc);

			Series series = _seriesHdl.createSerie(TILGUNG_EIGENE_JAEHRLICH, EnumSeriesColors.Blue, blackAndWhite);
			dc.addDataPoints2Series(series, EnumDataContainerValues.Tilgung);
			series.ChartType = SeriesChartType.StackedColumn;
			series["StackedGroupName"] = "Group1";
			chart.Series.Add(series);
			this.checkFirstYear(series, withoutFirstYear);

			series = _seriesHdl.createSerie(TILGUNG_RIESTER_JAEHRLICH, EnumSeriesColors.Orange, blackAndWhite);
			dc.addDataPoints2Series(series, EnumDataContainerValues.Riester);
			series.ChartType = SeriesChartType.StackedColumn;
			series["StackedGroupName"] = "Group1";
			chart.Series.Add(series);
			this.checkFirstYear(series, withoutFirstYear);

			series = _seriesHdl.createSerie(ZINSEN_JAEHRLICH, EnumSeriesColors.Red, blackAndWhite);
			dc.addDataPoints2Series(series, EnumDataContainerValues.Zinsen);
			series.ChartType = SeriesChartType.StackedColumn;
			series["StackedGroupName"] = "Group2";
			chart.Series.Add(series);
			this.checkFirstYear(series, withoutFirstYear);

			this.blowUpDataPoints(chart);
			resume(chart);
		}//fillAsFremdmittelRiester


		/// <summary>
		/// Koordinaten: Miete (Objektnetto) in Abhängigkeit vom eingesetztem Eigenkapital (Variantenvergleich)
		/// </summary>
		/// <param name="chart"></param>
		/// <param name="dc"></param>
		public void fillAsMBVVObjektNetto(Chart chart, DataContainerMBVVObjektNetto dc)
		{
			suspend(chart, dc);

			Series series = _seriesHdl.createSerie(OBJEKTWERT_AM_ENDE, EnumSeriesColors.Purple, blackAndWhite);
			dc.addDataPoints2Series(series, EnumDataContainerValues.Objektwert);
			chart.Series.Add(series);

			series = _seriesHdl.createSerie(OBJEKTANTEIL_AM_ENDE, EnumSeriesColors.Blue, blackAndWhite);
			dc.addDataPoints2Series(series, EnumDataContainerValues.Objektanteil);
			chart.Series.Add(series);

			if (dc.hasRiester())
			{
				series = _seriesHdl.createSerie(RIESTER_GESAMT, EnumSeriesColors.Green, blackAndWhite);
				dc.addDataPoints2Series(series, EnumDataContainerValues.Riester);
				chart.Series.Add(series);
			}

			series = _seriesHdl.createSerie(NETTOAUFWAND_GESAMT, EnumSeriesColors.Orange, blackAndWhite);
			dc.addDataPoints2Series(series, EnumDataContainerValues.Nettoaufwand);
			chart.Series.Add(series);

			List<string> bezeichnungen = new List<string>();
			foreach (DataItemVariante item in dc)
			{
				bezeichnungen.Add("Variante " + item.Number.ToString() + " = " + item.Text);
			}
			switch2Varianten(chart, bezeichnungen.ToArray(), false);

			resume(chart);
		}//fillAsMBVVObjektNetto


		/// <summary>
		/// Koordinaten: Finanzielle Auswirkung der Varianten im Rahmengewerblichkeit: Barwert-Ergebnis über die Laufzeit. 
		/// Es wird für jede Variante eine Series benötigt.
		/// </summary>
		/// <param name="chart"></param>
		/// <param name="dc"></param>
		public void fillAsMBVVBarwerte(Chart chart, DataContainerMBVVBarwerte dc)
		{
			suspend(chart, dc);

			for (int cnt = 0; cnt < dc.getList().Count; cnt++)
			{
				string nameSuffix = (cnt == 0) ? "" : cnt.ToString();
				
				Series series = null; 

				if (dc.hasEigenkapital())
				{
					series = _seriesHdl.createSerie(EIGENKAPITAL_BARWERT + nameSuffix, EnumSeriesColors.Orange, blackAndWhite);
					dc.addDataPoints2Series(series, EnumDataContainerValues.Eigenkapital, cnt);
					series.CustomProperties = "PointWidth = 1.0";
					series.ChartType = SeriesChartType.Area;
					series.BorderWidth = 1;
					chart.Series.Add(series);
				}

				series = _seriesHdl.createSerie(AUSGABEN_BARWERT + nameSuffix, EnumSeriesColors.Red, blackAndWhite);
				dc.addDataPoints2Series(series, EnumDataContainerValues.Ausgaben, cnt);
				series.CustomProperties = "PointWidth = 1.0";
				series.ChartType = SeriesChartType.Area;
				series.BorderWidth = 1;
				chart.Series.Add(series);

				if (dc.hasRestschuld())
				{
					series = _seriesHdl.createSerie(RESTSCHULD_BARWERT + nameSuffix, EnumSeriesColors.Purple, blackAndWhite);
					dc.addDataPoints2Series(series, EnumDataContainerValues.Restschuld, cnt);
					series.CustomProperties = "PointWidth = 1.0";
					series.ChartType = SeriesChartType.Area;
					series.BorderWidth = 1;
					chart.Series.Add(series);
				}

				if (dc.hasEinnahmen())
				{
					series = _seriesHdl.createSerie(EINNAHMEN_BARWERT + nameSuffix, EnumSeriesColors.Green, blackAndWhite);
					dc.addDataPoints2Series(series, EnumDataContainerValues.Einnahmen, cnt);
					series.CustomProperties = "PointWidth = 1.0";
					series.ChartType = SeriesChartType.Area;
					series.BorderWidth = 1;
					chart.Series.Add(series);
				}

				if (dc.hasEntlastungen())
				{
					series = _seriesHdl.createSerie(ENTLASTUNGEN_BARWERT + nameSuffix, EnumSeriesColors.Gray, blackAndWhite);
					dc.addDataPoints2Series(series, EnumDataContainerValues.Entlastungen, cnt);
					series.CustomProperties = "PointWidth = 1.0";
					series.ChartType = SeriesChartType.Area;
					series.BorderWidth = 1;
					chart.Series.Add(series);
				}

				//NettobArwerte - immer
				series = _seriesHdl.createSerie(NETTO_BARWERT + nameSuffix, EnumSeriesColors.Blue, blackAndWhite);
				dc.addDataPoints2Series(series, EnumDataContainerValues.Nettobarwert, cnt);
				series.CustomProperties = "PointWidth = 1.0";
				series.ChartType = SeriesChartType.Line;
				series.BorderWidth = 3;
				
				//damit nicht die stacked columns 'drüberliegen', die Postition nocheinmal ändern
				chart.Series.Insert(1, series);
			}

			List<string> bezeichnungen = new List<string>();
			foreach (DataItemVariante item in dc)
			{
				bezeichnungen.Add("Variante " + item.Number.ToString() + " = " + item.Text);
			}
			switch2Varianten(chart, bezeichnungen.ToArray(), true);
			resume(chart);
		}//fillAsMBVVBarwerte


		/// <summary>
		/// Koordinaten: Zeigt den Verlauf, wie viel Euro des  Objektbetrages am Ende der Finanzierung bereits durch den Kreditnehmer/Eigentümer getilgt  wurden.
		/// Zusätzlich werden danach die Ausgaben, Einnahmen und der Nettoerlös für die verschiedenen Varianten angezeigt
		/// </summary>
		/// <param name="chart"></param>
		/// <param name="dc"></param>
		public void fillAsMBVVObjektAusEin(Chart chart, DataContainerMBVVObjektAusEin dc)
		{
			suspend(chart, dc);

			//seria für den ObjektAnteil
			Series series = _seriesHdl.createSerie(OBJEKTANTEIL_AM_ENDE, EnumSeriesColors.Orange, blackAndWhite);
			dc.addDataPoints2Series(series, EnumDataContainerValues.Objektanteil);
			chart.Series.Add(series);

			//restlichen Series mit den Varianten-Daten:
			series = _seriesHdl.createSerie(BRUTTO_AUSGABEN, EnumSeriesColors.Red, blackAndWhite);
			dc.addDataPoints2Series(series, EnumDataContainerValues.Bruttoausgaben);
			chart.Series.Add(series);

			series = _seriesHdl.createSerie(EINNAHMEN, EnumSeriesColors.Green, blackAndWhite);
			dc.addDataPoints2Series(series, EnumDataContainerValues.Einnahmen);
			chart.Series.Add(series);

			series = _seriesHdl.createSerie(NETTO_AUSGABEN, EnumSeriesColors.Blue, blackAndWhite);
			dc.addDataPoints2Series(series, EnumDataContainerValues.Nettoausgaben);
			chart.Series.Add(series);

			//eine leere Seria, sonst funktioniert die Warnung nicht richtig.
			series = _seriesHdl.createSerie(EMPTY2, EnumSeriesColors.Green, blackAndWhite);
			dc.addDataPoints2Series(series, EnumDataContainerValues.Empty);
			series.IsVisibleInLegend = false;
			chart.Series.Add(series);
			

			//Anzahl Varianten, wird als Achsenbeschriftung verwendet.
			List<string> bezeichnungen = new List<string>();
			foreach (DataItemVariante item in dc)
			{
				bezeichnungen.Add("Variante " + item.Number.ToString() + " = " + item.Text);
			}
			switch2Varianten(chart, bezeichnungen.ToArray(), false);

			resume(chart);
		}//fillAsMBVVObjektAusEin


		/// <summary>
		/// Koordinaten: Monatliche Nettobelastung auf die Anzahl der Varianten angepasst
		/// </summary>
		/// <param name="chart"></param>
		/// <param name="dc"></param>
		public void fillAsMBVVNettobelastung(Chart chart, DataContainerMBVVNettobelastung dc)
		{
			suspend(chart, dc);

			for (int cnt = 0; cnt < dc.getList().Count; cnt++)
			{
				string variantNumber = (cnt + 1).ToString();
				
				Series series = null; 
				series = _seriesHdl.createSerie("Variante " + variantNumber, getSeriesColorByIndex(cnt), blackAndWhite);
				dc.addDataPoints2Series(series, EnumDataContainerValues.Nettobelastung, dc.getList()[cnt]);
				chart.Series.Add(series);
			}
			//eine kleine legende mit einer kleinen Aufstelllung welche Bezeichnung welche Nummer hat
			List<string> bezeichnungen = new List<string>();
			foreach (DataItemVarianteWithYears item in dc.getList())
			{
				bezeichnungen.Add("Variante " + item.Number.ToString() + " = " + item.Text);
			}

			//die varianten-Zifferen in die legende verschieben
			switch2Varianten(chart, bezeichnungen.ToArray(), true);
			resume(chart);
		}//fillAsMBVVNettobelastung


		/// <summary>
		/// Koordinaten: eine Zeitachse und die Resteschuld 
		/// </summary>
		/// <param name="chart"></param>
		/// <param name="dc"></param>
		public void fillAsMBRestschuld(Chart chart, DataContainerMBRestschuld dc)
		{
			suspend(chart, dc);
			Series series = _seriesHdl.createSerie(RESTSCHULD, EnumSeriesColors.Red, blackAndWhite);
			dc.addDataPoints2Series(series, EnumDataContainerValues.Restschuld);
			chart.Series.Add(series);
			checkFirstYear(series, withoutFirstYear);
			resume(chart);
		}//fillAsMBRestschuld


		/// <summary>
		/// Koordinaten: laufende Jahre - Zinsen; Tilgung; Fördermittel pro Jahr, wird übereinander dargestellt (stacked-Column)
		/// </summary>
		/// <param name="chart"></param>
		/// <param name="dc"></param>
		public void fillAsMBRiesterZinsTilgung(Chart chart, DataContainerMBRiesterZinsTilgung dc)
		{
			suspend(chart, dc);

			Series series = _seriesHdl.createSerie(ZINSEN, EnumSeriesColors.Red, blackAndWhite);
			dc.addDataPoints2Series(series, EnumDataContainerValues.Zinsen);
			chart.Series.Add(series);
			this.checkFirstYear(series, withoutFirstYear);

			series = _seriesHdl.createSerie(TILGUNG, EnumSeriesColors.Blue, blackAndWhite);
			dc.addDataPoints2Series(series, EnumDataContainerValues.Tilgung);
			chart.Series.Add(series);
			this.checkFirstYear(series, withoutFirstYear);

			series = _seriesHdl.createSerie(RIESTER, EnumSeriesColors.Green, blackAndWhite);
			dc.addDataPoints2Series(series, EnumDataContainerValues.Riester);
			chart.Series.Add(series);
			this.checkFirstYear(series, withoutFirstYear);
			this.blowUpDataPoints(chart);
			resume(chart);
		}//fillAsMBRiesterZinsTilgung


		/// <summary>
		/// Koordinaten: laufende Jahre - Gesamtbelastung = Zinsen; Tilgung pro Jahr, wird übereinander dargestellt (stacked-Column)
		/// </summary>
		/// <param name="chart"></param>
		/// <param name="dc"></param>
		public void fillAsMBRiesterZinsTilgungGesamtbelastung(Chart chart, DataContainerMBRiesterZinsTilgungGesamtbelastung dc)
		{
			suspend(chart, dc);

			//alle Daten identisch zum obigen EnumDiagrammType.ModulBRiester2Zins2Tilgung, nur die Werte werden anders interpretiert...			
			Series series = _seriesHdl.createSerie(TILGUNG_EIGENE_JAEHRLICH, EnumSeriesColors.Green, blackAndWhite);
			dc.addDataPoints2Series(series, EnumDataContainerValues.Tilgung);
			series.ChartType = SeriesChartType.StackedColumn;
			series["StackedGroupName"] = "Group3";
			chart.Series.Add(series);
			this.checkFirstYear(series, withoutFirstYear);

			series = _seriesHdl.createSerie(TILGUNG_RIESTER_JAEHRLICH, EnumSeriesColors.Orange, blackAndWhite);
			dc.addDataPoints2Series(series, EnumDataContainerValues.Riester);
			series.ChartType = SeriesChartType.StackedColumn;
			series["StackedGroupName"] = "Group3";
			chart.Series.Add(series);
			this.checkFirstYear(series, withoutFirstYear);

			series = _seriesHdl.createSerie(ZINSEN, EnumSeriesColors.Blue, blackAndWhite);
			dc.addDataPoints2Series(series, EnumDataContainerValues.Zinsen);
			series.ChartType = SeriesChartType.StackedColumn;
			series["StackedGroupName"] = "Group2";
			chart.Series.Add(series);
			this.checkFirstYear(series, withoutFirstYear);

			series = _seriesHdl.createSerie(GESAMTBELASTUNG, EnumSeriesColors.Red, blackAndWhite);
			dc.addDataPoints2Series(series, EnumDataContainerValues.Gesamtbelastung);
			series.ChartType = SeriesChartType.StackedColumn;
			series["StackedGroupName"] = "Group1";
			chart.Series.Add(series);
			this.checkFirstYear(series, withoutFirstYear);
			this.blowUpDataPoints(chart);
			resume(chart);
		}//fillAsMBRiesterZinsTilgungGesamtbelastung


		/// <summary>
		/// Koordinaten: laufende Jahre - Gesamtbelastung, Wohnriester,  insgesamt, pro Jahr
		/// </summary>
		/// <param name="chart"></param>
		/// <param name="dc"></param>
		public void fillAsMBRiesterGesamt(Chart chart, DataContainerMBRiesterGesamt dc)
		{
			suspend(chart, dc);

			Series series = _seriesHdl.createSerie(GESAMTBELASTUNG, EnumSeriesColors.Blue, blackAndWhite);
			dc.addDataPoints2Series(series, EnumDataContainerValues.Gesamtbelastung);
			chart.Series.Add(series);
			this.checkFirstYear(series, withoutFirstYear);

			series = _seriesHdl.createSerie(RIESTER, EnumSeriesColors.Green, blackAndWhite);
			dc.addDataPoints2Series(series, EnumDataContainerValues.Riester);
			chart.Series.Add(series);
			this.checkFirstYear(series, withoutFirstYear);
			this.blowUpDataPoints(chart);
			resume(chart);
		}//fillAsMBRiesterGesamt


		/// <summary>
		/// Koordinaten: Wohnriester-Aufwand als 100%
		/// </summary>
		/// <param name="chart"></param>
		/// <param name="dc"></param>
		public void fillAsMBRiesterAufwand(Chart chart, DataContainerMBRiesterAufwand dc)
		{
			suspend(chart, dc);

			var series = _seriesHdl.createSerie(RIESTER_AUFWAND, EnumSeriesColors.Green, blackAndWhite);
			series.BackGradientStyle = GradientStyle.None;

			List<string> labels = new List<string>();
			List<double> values = new List<double>();

			//Wir brauchen erst den Gesamtwert um für die nachfolgenden Items die prozentuale Anteile aus zu rechnen...
			double gesamtwert = 0;
			for (int i = 0; i < dc.getList().Count; i++)
			{
				gesamtwert += dc.getList()[i].Value;
			}

			//nun alle einzelnen DataItems durchlaufen
			for (int i = 0; i < dc.getList().Count; i++)
			{
				DataItemPiece pieceItem = dc.getList()[i];
				labels.Add(pieceItem.Text);
				values.Add(pieceItem.Value);
			}
			//Daten aus dem DataContainer in die Series rüberholen
			series.Points.DataBindXY(labels.ToArray(), new System.Collections.IEnumerable[] { values.ToArray() });
			//die DataBindXY() methode produziert nur mist
			for (int i = 0; i < dc.getList().Count; i++)
			{
				DataItemPiece pieceItem = dc.getList()[i];
				DataPoint pt = series.Points[i];

				//Prozentualer Anteil für die Beschriftung
				double percentValueFormatiert = (gesamtwert > 0) ? Math.Round(pieceItem.Value * 100 / gesamtwert, 2) : 0;
				pt.Label = pieceItem.Text + " (" + percentValueFormatiert.ToString() + "%)";
				//farbe
				pt.Color = getSeriesColorByIndex(i);

				
				//farbe
				if (!blackAndWhite)
					pt.Color = (i == 0) ? _seriesHdl._colorGreen : _seriesHdl._colorBlue;
				else
					pt.Color = (i == 0) ? _seriesHdl._colorGreenBW : _seriesHdl._colorBlueBW;
				
				//Darstellung separieren
				if (pieceItem.Exploded)
				{
					pt.CustomProperties = "Exploded = true";
				}
			}//for			
			//Fertig... 
			chart.Series.Add(series);
			resume(chart);
		}//fillAsMBRiesterAufwand


		/// <summary>
		/// Koordinaten: laufende Jahre - Restschuld ohne Wohnriester, Restschuld mit Wohnriester
		/// </summary>
		/// <param name="chart"></param>
		/// <param name="dc"></param>
		public void fillAsMBRiesterLaufzeit(Chart chart, DataContainerMBRiesterLaufzeit dc)
		{
			suspend(chart, dc);

			Series series = _seriesHdl.createSerie(RIESTER_LAUFZEIT_OHNE, EnumSeriesColors.Blue, blackAndWhite);
			dc.addDataPoints2Series(series, EnumDataContainerValues.RestschuldOhneRiester);
			series.ChartType = SeriesChartType.Area;
			chart.Series.Add(series);
			this.checkFirstYear(series, withoutFirstYear);

			series = _seriesHdl.createSerie(RIESTER_LAUFZEIT_MIT, EnumSeriesColors.Green, blackAndWhite);
			dc.addDataPoints2Series(series, EnumDataContainerValues.RestschuldMitRiester);
			series.ChartType = SeriesChartType.Area;
			chart.Series.Add(series);
			this.checkFirstYear(series, withoutFirstYear);
			this.blowUpDataPoints(chart);
			resume(chart);
		}//RiesterLaufzeit


		/// <summary>
		/// Koordinaten: laufende Jahre - Gesamtbelastung, Wohnriester,  insgesamt, pro Jahr
		/// </summary>
		/// <param name="chart"></param>
		/// <param name="dc"></param>
		public void fillAsMBAusEin(Chart chart, DataContainerMBAusEin dc)
		{
			suspend(chart, dc);

			//Bruttobelastung, gestackt
			Series series = _seriesHdl.createSerie(BRUTTO_AUSGABEN, EnumSeriesColors.Red, blackAndWhite);
			dc.addDataPoints2Series(series, EnumDataContainerValues.Bruttoausgaben);
			series.ChartType = SeriesChartType.StackedColumn;
			series["StackedGroupName"] = "Group1";
			chart.Series.Add(series);
			checkFirstYear(series, withoutFirstYear);

			//Steuernachzahlungen
			series = _seriesHdl.createSerie(STEUERNACHZAHLUNGEN, EnumSeriesColors.Orange, blackAndWhite);
			dc.addDataPoints2Series(series, EnumDataContainerValues.Steuernachzahlung);
			series.ChartType = SeriesChartType.StackedColumn;
			series["StackedGroupName"] = "Group1";
			chart.Series.Add(series);
			checkFirstYear(series, withoutFirstYear);

			//Mieteinnahmen, gestackt
			series = _seriesHdl.createSerie(MIETEINNAHMEN, EnumSeriesColors.Green, blackAndWhite);
			dc.addDataPoints2Series(series, EnumDataContainerValues.Mieteinnahmen);
			series.ChartType = SeriesChartType.StackedColumn;
			series["StackedGroupName"] = "Group2";
			chart.Series.Add(series);
			checkFirstYear(series, withoutFirstYear);

			//Steuervorteil
			series = _seriesHdl.createSerie(STEUERVORTEIL, EnumSeriesColors.Blue, blackAndWhite);
			dc.addDataPoints2Series(series, EnumDataContainerValues.Steuervorteil);
			series.ChartType = SeriesChartType.StackedColumn;
			series["StackedGroupName"] = "Group2";
			chart.Series.Add(series);
			checkFirstYear(series, withoutFirstYear);
			this.blowUpDataPoints(chart);
			resume(chart);
		}//fillAsMBAusEin


		/// <summary>
		/// Koordinaten: laufende Jahre - restschuld und künftiger Immobilienwert
		/// </summary>
		/// <param name="chart"></param>
		/// <param name="dc"></param>
		public void fillAsMBRestschuldImmo(Chart chart, DataContainerMBRestschuldImmo dc)
		{
			suspend(chart, dc);
			var series = _seriesHdl.createSerie(RESTSCHULD, EnumSeriesColors.Red, blackAndWhite);
			dc.addDataPoints2Series(series, EnumDataContainerValues.Restschuld);
			series.ChartType = SeriesChartType.SplineArea;
			chart.Series.Add(series);
			checkFirstYear(series, withoutFirstYear);

			series = _seriesHdl.createSerie(IMMOBILIENWERT, EnumSeriesColors.Blue, blackAndWhite);
			dc.addDataPoints2Series(series, EnumDataContainerValues.Immobilienwert);
			series.ChartType = SeriesChartType.Line;
			series.BorderWidth = 3;
			chart.Series.Add(series);
			checkFirstYear(series, withoutFirstYear);
			resume(chart);
		}


		/// <summary>
		/// Koordinaten: Entwicklung des Immobilienanteils und Kapitalvermögens in Abhängigkeit des Kapitaleinsatzes. 
		/// Dargestellt in einem Donut-Chart. Dabei wird je die Summe aller Monate (pro Jahr) angezeigt.
		/// </summary>
		/// <param name="chart"></param>
		/// <param name="dc"></param>
		public void fillAsMBKMImmoKap(Chart chart, DataContainerMBKMImmoKap dc)
		{
			suspend(chart, dc);

			Series series = _seriesHdl.createSerie("Kapitalvermögen des Mieters", EnumSeriesColors.Yellow, blackAndWhite);
			dc.addDataPoints2Series(series, EnumDataContainerValues.Kapitalvermoegen);
			chart.Series.Add(series);

			if (dc.getRiesterPiece() != null && dc.getRiesterPiece().Value != 0)
			{
				series = _seriesHdl.createSerie("Wohnriester Zulage des Eigentümers", EnumSeriesColors.Green, blackAndWhite);
				dc.addDataPoints2Series(series, EnumDataContainerValues.Riester);
				chart.Series.Add(series);
			}

			series = _seriesHdl.createSerie("bezahlter Immobilienanteil des Eigentümers", EnumSeriesColors.Blue, blackAndWhite);
			dc.addDataPoints2Series(series, EnumDataContainerValues.Immobilienanteil);
			chart.Series.Add(series);

			series = _seriesHdl.createSerie("Kapitaleinsatz für Eigentümer und Mieter", EnumSeriesColors.Red, blackAndWhite);
			dc.addDataPoints2Series(series, EnumDataContainerValues.Kapitaleinsatz);
			chart.Series.Add(series);

			resetXValues(chart);
			series = chart.Series.FindByName("Wohnriester Zulage des Eigentümers");
			if (null != series)
			{
				series.Points[0].SetValueXY("Eigentümer", series.Points[0].YValues[0]);
			}
			series = chart.Series.FindByName("Kapitalvermögen des Mieters");
			series.Points[0].SetValueXY("Mieter", series.Points[0].YValues[0]);
			
			resume(chart);
		}//fillAsMBKMImmoKap

		/// <summary>
		/// Koordinaten: Entwicklung des Immobilienanteils und Kapitalvermögens in Abhängigkeit des Kapitaleinsatzes. 
		/// Dargestellt in einem Donut-Chart. Dabei wird je die Summe aller Monate (pro Jahr) angezeigt.
		/// </summary>
		/// <param name="chart"></param>
		/// <param name="dc"></param>
		public void fillAsMBKMZuwachs(Chart chart, DataContainerMBKMZuwachs dc)
		{
			suspend(chart, dc);

			Series series = _seriesHdl.createSerie(ZUWACHS_INSGESAMT_EIGENTUEMER, EnumSeriesColors.Blue, blackAndWhite);
			dc.addDataPoints2Series(series, EnumDataContainerValues.ZuwachsInsgesamtEigentuemer);
			chart.Series.Add(series);

			series = _seriesHdl.createSerie(ZUWACHS_JAEHRLICH_EIGENTUEMER, EnumSeriesColors.Orange, blackAndWhite);
			dc.addDataPoints2Series(series, EnumDataContainerValues.ZuwachsJaehrlichEigentuemer);
			chart.Series.Add(series);

			series = _seriesHdl.createSerie(ZUWACHS_INSGESAMT_MIETER, EnumSeriesColors.Green, blackAndWhite);
			dc.addDataPoints2Series(series, EnumDataContainerValues.ZuwachsInsgesamtMieterAnleger);
			chart.Series.Add(series);

			series = _seriesHdl.createSerie(ZUWACHS_JAEHRLICH_MIETER, EnumSeriesColors.Gray, blackAndWhite);
			dc.addDataPoints2Series(series, EnumDataContainerValues.ZuwachsJaehrlichMieterAnleger);
			chart.Series.Add(series);

			resetXValues(chart);
			series = chart.Series.FindByName(ZUWACHS_INSGESAMT_EIGENTUEMER);
			series.Points[1].SetValueXY("Eigentümer", series.Points[1].YValues[0]);
			series = chart.Series.FindByName(ZUWACHS_INSGESAMT_MIETER);
			series.Points[1].SetValueXY("Mieter", series.Points[1].YValues[0]);

			resume(chart);
		}//fillAsMBKMZuwachs

		/// <summary>
		/// Koordinaten: Entwicklung des Immobilienanteils und Kapitalvermögens in Abhängigkeit des Kapitaleinsatzes. 
		/// Dargestellt in einem Donut-Chart. Dabei wird je die Summe aller Monate (pro Jahr) angezeigt.
		/// </summary>
		/// <param name="chart"></param>
		/// <param name="dc"></param>
		public void fillAsMBIGImmoKap(Chart chart, DataContainerMBIGImmoKap dc)
		{
			suspend(chart, dc);

			Series series = _seriesHdl.createSerie("Kapitalvermögen des Anlegers", EnumSeriesColors.Yellow, blackAndWhite);
			dc.addDataPoints2Series(series, EnumDataContainerValues.Kapitalvermoegen);
			chart.Series.Add(series);

			if (dc.getRiesterPiece() != null && dc.getRiesterPiece().Value != 0)
			{
				series = _seriesHdl.createSerie("Wohnriester Zulage des Eigentümers", EnumSeriesColors.Green, blackAndWhite);
				dc.addDataPoints2Series(series, EnumDataContainerValues.Riester);
				chart.Series.Add(series);
			}

			series = _seriesHdl.createSerie("bezahlter Immobilienanteil des Eigentümers", EnumSeriesColors.Blue, blackAndWhite);
			dc.addDataPoints2Series(series, EnumDataContainerValues.Immobilienanteil);
			chart.Series.Add(series);

			series = _seriesHdl.createSerie("Kapitaleinsatz für Eigentümer und Anleger", EnumSeriesColors.Red, blackAndWhite);
			dc.addDataPoints2Series(series, EnumDataContainerValues.Kapitaleinsatz);
			chart.Series.Add(series);

			resetXValues(chart);
			series = chart.Series.FindByName("Wohnriester Zulage des Eigentümers");
			if (null != series)
			{
				series.Points[0].SetValueXY("Eigentümer", series.Points[0].YValues[0]);
			}
			series = chart.Series.FindByName("Kapitalvermögen des Anlegers");
			series.Points[0].SetValueXY("Anleger", series.Points[0].YValues[0]);
			
			resume(chart);
		}//fillAsMBIGImmoKap

		/// <summary>
		/// Koordinaten: Entwicklung des Immobilienanteils und Kapitalvermögens in Abhängigkeit des Kapitaleinsatzes. 
		/// Dargestellt in einem Donut-Chart. Dabei wird je die Summe aller Monate (pro Jahr) angezeigt.
		/// </summary>
		/// <param name="chart"></param>
		/// <param name="dc"></param>
		public void fillAsMBIGZuwachs(Chart chart, DataContainerMBIGZuwachs dc)
		{
			suspend(chart, dc);

			Series series = _seriesHdl.createSerie(ZUWACHS_INSGESAMT_EIGENTUEMER, EnumSeriesColors.Blue, blackAndWhite);
			dc.addDataPoints2Series(series, EnumDataContainerValues.ZuwachsInsgesamtEigentuemer);
			chart.Series.Add(series);

			series = _seriesHdl.createSerie(ZUWACHS_JAEHRLICH_EIGENTUEMER, EnumSeriesColors.Orange, blackAndWhite);
			dc.addDataPoints2Series(series, EnumDataContainerValues.ZuwachsJaehrlichEigentuemer);
			chart.Series.Add(series);

			series = _seriesHdl.createSerie(ZUWACHS_INSGESAMT_ANLEGER, EnumSeriesColors.Green, blackAndWhite);
			dc.addDataPoints2Series(series, EnumDataContainerValues.ZuwachsInsgesamtMieterAnleger);
			chart.Series.Add(series);

			series = _seriesHdl.createSerie(ZUWACHS_JAEHRLICH_ANLEGER, EnumSeriesColors.Gray, blackAndWhite);
			dc.addDataPoints2Series(series, EnumDataContainerValues.ZuwachsJaehrlichMieterAnleger);
			chart.Series.Add(series);

			resetXValues(chart);
			series = chart.Series.FindByName(ZUWACHS_INSGESAMT_EIGENTUEMER);
			series.Points[1].SetValueXY("Eigentümer", series.Points[1].YValues[0]);
			series = chart.Series.FindByName(ZUWACHS_INSGESAMT_ANLEGER);
			series.Points[1].SetValueXY("Anleger", series.Points[1].YValues[0]);

			resume(chart);
		}//fillAsMBIGZuwachs


		/// <summary>
		/// Koordinaten: zufällige Testdaten - Gesamtbelastung + Zinsen + Tilgung
		/// </summary>
		/// <param name="chart"></param>
		public void fillAsInternTest(Chart chart)
		{
			DataContainerGesamtZinsTilgung dc = new DataContainerGesamtZinsTilgung() { chartTitle = "Testdaten" };
			dc.createRandom(2000, 4);
			suspend(chart, dc);

			Series series = _seriesHdl.createSerie(GESAMTBELASTUNG, EnumSeriesColors.Red, blackAndWhite);
			dc.addDataPoints2Series(series, EnumDataContainerValues.Gesamtbelastung);
			series.ChartType = SeriesChartType.StackedColumn;
			series["StackedGroupName"] = "Group1";
			chart.Series.Add(series);
			this.checkFirstYear(series, withoutFirstYear);

			series = _seriesHdl.createSerie(ZINSEN, EnumSeriesColors.Blue, blackAndWhite);
			dc.addDataPoints2Series(series, EnumDataContainerValues.Zinsen);
			series.ChartType = SeriesChartType.StackedColumn;
			series["StackedGroupName"] = "Group1";
			chart.Series.Add(series);
			this.checkFirstYear(series, withoutFirstYear);

			series = _seriesHdl.createSerie(TILGUNG, EnumSeriesColors.Green, blackAndWhite);
			dc.addDataPoints2Series(series, EnumDataContainerValues.Tilgung);
			series.ChartType = SeriesChartType.StackedColumn;
			series["StackedGroupName"] = "Group2";
			chart.Series.Add(series);
			this.checkFirstYear(series, withoutFirstYear);
			this.blowUpDataPoints(chart);
			resume(chart);
		}//fillAsInternTest


		/// <summary>
		/// Koordinaten: frei definiert
		/// </summary>
		/// <param name="chart"></param>
		/// <param name="dc"></param>
		public void fillAsSyleno(Chart chart, DataContainerSyleno dc)
		{
			if (null == chart)
				MessageBox.Show("Das Chart ist null");
			if (null == dc)
				MessageBox.Show("Der DataContainerSyleno ist null");

			suspend(chart, dc);

			int seriesColorsIndex = 0;
			foreach (DataItemSylenoSeria item in dc.Serias)
			{
				Series series = null;
				if (item.Color.Equals(System.Drawing.Color.Empty))
				{
					//alle Standardfarben verbraucht, wieder von vorne beginnen
					if (seriesColorsIndex > 6)
					{
						seriesColorsIndex = 0;
					}					  
					series = _seriesHdl.createSerie(item.SeriaName, (EnumSeriesColors)seriesColorsIndex, blackAndWhite);
					seriesColorsIndex++;
				}
				else
				{					
					series = _seriesHdl.createSerie(item.SeriaName, item.Color, blackAndWhite);
				}
				dc.addDataPoints2Series(series, item);
				
				chart.Series.Add(series);
			}
			this.blowUpDataPointsSyleno(chart);
			resume(chart);
		}//fillAsSyleno

		#endregion



		#region utils
		/// <summary>
		/// es muss wohl etwas an der achseneinteilung gedreht werden wenn mehrere Series dargestellt werden sollen.
		/// wir gehen wie folgt vor:
		/// - wir suchen den kleinsten X-Koordinaten Wert
		/// - wir suchen den größten X-Koordinaten Wert
		/// - wir iterieren alle Datenserien und rechnen aus ob die Achse vergrößert werden muss
		/// - der fehlende Achsenteil wird mit dem X-Wert 0 'aufgehübscht'
		/// Beispiel: 
		/// - Series A= X[1994-2007] Y[1,5...37.2]
		/// - Series B= X[1995-2010] Y[33,2...2,7]
		/// 
		/// Das Chart hat als kleinsten Wert die Jahreszahl 1994 und den größten Wert 2010
		/// wird nun die Series B in den gemeinsamen Chart eingefügt dann hat diese Series ab 2007 keine Werte mehr
		/// das Chart wird optisch zusammen geschoben...
		/// mit dieser Methode gleicht man den 'fehlenden' Teil aus (indem 0-Werte datapoints ergänzt werden.
		/// - also wir iterieren nun jede Series...
		/// -- wir können die Serie A lassen sie ist eingrenzend erkennen wir das an dem kleinsten X und größten X Werte einer Series
		/// stimmen diese Werte mit dem Gesamtchart überein so müssen wird die Serie A nicht aufhüpschen...
		/// -- die Series B ist zu 'klein' fehlt vorne was (1995 versus 1994) sie endet aber korrekt...
		/// dann müssen wir ein DataPoint vorne 'reinsetzen' in dem wir an der Stelle für das Jahr 1994 einen Wert 0 schreiben.
		/// Wir machen das selbe auch hinten, wenn eine Series zu klein ist.
		/// </summary>
		/// <param name="chart"></param>
		private void blowUpDataPoints(Chart chart)
		{
			if (chart.Series.Count > 1)
			{
				int minXValue = int.MaxValue;
				int maxXValue = int.MinValue;
				foreach (var item in chart.Series)
				{
					minXValue = (int)Math.Min(item.Points[0].XValue, minXValue);
					maxXValue = (int)Math.Max(item.Points[item.Points.Count - 1].XValue, maxXValue);
				}//foreach
				foreach (var itemSerie in chart.Series)
				{
					int minXValueFromSerie = (int)itemSerie.Points[0].XValue;
					int maxXValueFromSerie = (int)itemSerie.Points[itemSerie.Points.Count - 1].XValue;
					if (minXValue < minXValueFromSerie)
					{
						//wir müssen also vorne ein 'datapoint' einschieben...
						for (int i = minXValue; i < minXValueFromSerie; i++)
						{
							DataPoint dataPoint = new System.Windows.Forms.DataVisualization.Charting.DataPoint(i, 0);
							dataPoint.AxisLabel = i.ToString();
							itemSerie.Points.Insert(i - minXValue, dataPoint);
						}
					}
					if (maxXValue > maxXValueFromSerie)
					{
						//wir müssen also hinten ein 'datapoint' anhängen...
						for (int i = maxXValueFromSerie + 1; i <= maxXValue; i++)
						{
							DataPoint dataPoint = new System.Windows.Forms.DataVisualization.Charting.DataPoint(i, 0);
							dataPoint.AxisLabel = i.ToString();
							itemSerie.Points.Add(dataPoint);
						}
					}
				}//foreach
			}//if
		}//blowUpDataPoints
		private void blowUpDataPointsSyleno(Chart chart)
		{
		}//blowUpDataPointsSyleno


		/// <summary>
		/// Vor einem Update werden infos aus dem DC in das chart gefüllt...
		/// </summary>
		/// <param name="chart"></param>
		/// <param name="dc"></param>
		private void suspend(Chart chart, DataContainerBase dc)
		{
			if (null != chart)
			{
				if (null != chart.Series)
				{
					chart.Series.SuspendUpdates();
				}
				if (null != dc)
				{
					if (null != dc.chartTitle)
					{
						setTitle(chart, dc.chartTitle);
					}
				}
				if (null != chart)
				{
					chart.Series.Clear();
				}
			}
		}//suspend


		/// <summary>
		/// Nach dem Update wird die Anzeige des Charts aktualisiert und der Zeichenprozess fortgesetzt
		/// </summary>
		/// <param name="chart"></param>
		private void resume(Chart chart)
		{
			chart.ChartAreas[0].RecalculateAxesScale();
			chart.Series.ResumeUpdates();
		}//resume
		#endregion

		/// <summary>
		/// Überschrift für das Chart
		/// </summary>
		/// <param name="chart"></param>
		/// <param name="title">Name für den Titel des Charts</param>
		public void setTitle(Chart chart, string title)
		{
			chart.Titles.Clear();
			Title t = new Title(title);
			t.Font = _fntChartTitle;
			chart.Titles.Add(t);
		}//setTitle

		/// <summary>
		/// Wenn withoutFirstYear == true, dann wird in der DataSeries das erste Jahr NICHT im Chart dargestellt,
		/// evtl. Label bleiben evtl. trotzdem erhalten...
		/// </summary>
		/// <param name="withoutFirstYear"></param>
		private void checkFirstYear(Series s, bool withoutFirstYear)
		{
			if (withoutFirstYear)
			{
				if (s.Points.Count > 0)
				{
					s.Points.RemoveAt(0);
				}
			}
		}//checkFirstYear


		#region CustomAttributes

		/// <summary>
		/// liefert eine Farbe die immer für die selbe Series verwendet wird (einheitliche Farben in den Diagrammen)
		/// </summary>
		/// <param name="index"></param>
		/// <returns></returns>
		private Color getSeriesColorByIndex(int index)
		{
			Color color = Color.White;
			switch (index)
			{
				case 0:
					//orange
					color = (_blackAndWhite) ? _seriesHdl._colorOrangeBW : _seriesHdl._colorOrange;
					break;
				case 1:
					//grün
					color = (_blackAndWhite) ? _seriesHdl._colorGreenBW : _seriesHdl._colorGreen;
					break;
				case 2:
					//rot
					color = (_blackAndWhite) ? _seriesHdl._colorRedBW : _seriesHdl._colorRed;
					break;
				case 3:
					//blau
					color = (_blackAndWhite) ? _seriesHdl._colorBlueBW : _seriesHdl._colorBlue;
					break;
				case 4:
					//lila
					color = (_blackAndWhite) ? _seriesHdl._colorPurpleBW : _seriesHdl._colorPurple;
					break;
				case 5:
					//grau
					color = (_blackAndWhite) ? _seriesHdl._colorGrayBW : _seriesHdl._colorGray;
					break;
				case 6:
					//gelb
					color = (_blackAndWhite) ? _seriesHdl._colorYellowBW : _seriesHdl._colorYellow;
					break;
				default:
					//zusätzliche Farben
					int rest = index - 7;
					if (rest > _seriesHdl._colorAddOn.Length - 1)
					{
						rest = 0;
					}
					color = (_blackAndWhite) ? _seriesHdl._colorAddOnBW[rest] : _seriesHdl._colorAddOn[rest];
					break;
			}

			return color;
		}//getSeriesColorByIndex


		/// <summary>
		/// Es werden zwei Legenden angezeigt,
		/// 1. am Chart's Rand sieht man nun: Variante 1  Variante 2 und so weiter...
		/// 2. am unteren Bildschirm Rand: Die Bezeichnungen für die Varianten 1 2 und so weiter...
		/// </summary>
		/// <param name="chart"></param>
		/// <param name="bezeichnungen"></param>
		/// <param name="onlyLegend"></param>
		private void switch2Varianten(Chart chart, String[] bezeichnungen, bool onlyLegend)
		{
			if (!onlyLegend)
			{
				foreach (Series serie in chart.Series)
				{
					int i = 1;
					foreach (DataPoint point in serie.Points)
					{
						point.SetValueXY("Variante " + i, point.YValues[0]);
						i++;
					}
				}
			}

			Legend legend = new Legend("Bezeichnungen:");
			legend.Docking = Docking.Bottom;
			//LegendItems hinzufügen:
			foreach (String bezeichnung in bezeichnungen)
			{
				LegendItem item = new LegendItem();
				item.Name = bezeichnung;
				
				item.BorderWidth = 0;
				item.Color = legend.BackColor;
				legend.CustomItems.Add(item);
			}
			chart.Legends.Add(legend);
		}//switch2Varianten

		/// <summary>
		/// Alle Punkte unterhalb der 'Barwerte in der Zinsbindung', 'Barwerte n. Zinsbindung' übernehmen die Position, sodass die Darstellung des Diagramms korrekt ist
		/// </summary>
		/// <param name="chart"></param>
		private void resetXValues(Chart chart)
		{
			foreach (Series series in chart.Series)
			{
				foreach (DataPoint dp in series.Points)
				{
					dp.SetValueXY(" ", dp.YValues[0]);
				}
			}
		}//resetXValues
		#endregion		
	}//class
}//namespace
