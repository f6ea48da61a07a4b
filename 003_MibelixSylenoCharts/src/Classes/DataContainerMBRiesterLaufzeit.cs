/*
 * Holds yearly remaining debt with and without the state subsidy, so the chart can show the
 * shorter loan term. Setting Darlehensbezeichnung rebuilds the base chart title. hasRiester
 * reports whether any year carries a usable subsidized value, and createRandom fills sample years.
 */
using Mibelix.Syleno.Charts.Enums;
using Mibelix.Syleno.Charts.Interfaces;


namespace Mibelix.Syleno.Charts.Classes
{
    [System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
    public class DataContainerMBRiesterLaufzeit : DataContainerBase, IDataContainerMBRiesterLaufzeit
    {
        //konstruktor

        private const string CHART_TITLE = "Laufzeitverkürzung durch Wohnriester-Zulage";

        private string _darlehensBezeichnung = "";

        public DataContainerMBRiesterLaufzeit()
            : base(CHART_TITLE, EnumDiagrammType.ModulBRiesterLaufzeit)
        {
        }

        /// <summary>
        /// Die Darlehensbezeichnung wird im Diagramme-Titel mit angezeigt => " Laufzeitverkürzung durch Wohnriester-Zulage  (... )"
        /// </summary>
        public string Darlehensbezeichnung
        {
            get { return _darlehensBezeichnung; }
            // Example: the value "X" gives the title CHART_TITLE followed by three spaces and
            // "(X)". Null or an empty value restores the plain title.
            set
            {
                _darlehensBezeichnung = value;

                if (string.IsNullOrEmpty(_darlehensBezeichnung))
                {
                    base.chartTitle = CHART_TITLE;
                }
                else
                {
                    base.chartTitle = CHART_TITLE + "   (" + _darlehensBezeichnung + ")";
                }
            }
        }

        /// <summary>
        /// Returns true as soon as one year has a RestschuldMitRiester above 0 that is not
        /// double.MaxValue. An empty year list gives false.
        /// </summary>
        public bool hasRiester()
        {
            foreach (DataItemYear year in _lstYears)
            {
                if ((year.get(EnumDataContainerValues.RestschuldMitRiester) > 0) && (year.get(EnumDataContainerValues.RestschuldMitRiester) != double.MaxValue))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Both values count down from count. Example: count 3 gives years startYear to
        /// startYear+2, with subsidized values 2, 1, 0 and unsubsidized values 3, 2, 1. The
        /// subsidized value stays one below the unsubsidized value. With count 1 the single
        /// subsidized value is 0, so hasRiester returns false.
        /// </summary>
        public void createRandom(int startYear, int count)
        {
            int counter = count;

            for (int i = startYear; i < startYear + count; i++)
            {
                DataItemYear year = createYear(i);
                year.add(EnumDataContainerValues.RestschuldMitRiester, counter - 1);
                year.add(EnumDataContainerValues.RestschuldOhneRiester, counter);

                addYear(year);

                counter--;
            }
        }

        //Properties /$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$ 
        public string ChartTitel
        {
            get { return base.chartTitle; }
            set { base.chartTitle = value; }
        }
    }
}
