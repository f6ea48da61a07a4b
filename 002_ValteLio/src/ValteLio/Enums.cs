/*
 * Enumerations QuavaVel uses: the order status written to Aufträge.Status and the security mode
 * written to BankDaten.Sicherheitsmodus. The account type is the suite's enum of 008 TalvaTec.
 */
global using mibelixKontoTyp = TalvaTec.mibelixKontoTyp;

namespace ValteLio
{
    /// <summary>
    /// Status of an order in Aufträge: the three kinds of open orders that BelviBex sends (send,
    /// sendneu, sendax) and the result of a send. New orders stand at 0; the results number as
    /// TalvaTec's eStatus (error 4, warning 5, success 6).
    /// </summary>
    public enum mibelixAuftrStatus
    {
        aufStatusNeu = 0,
        HB_A_STATUS_ERROR = 4,
        HB_A_STATUS_WARN = 5,
        HB_A_STATUS_SUCCESS = 6,
        aufStatusNeuePainDatei = 10,
        aufStatusEigenAx02Unmerged = 11
    }

    /// <summary>Security mode of a bank access; clsKonten keeps banks of mode 30 (EBICS).</summary>
    public enum HbSecModus
    {
        HbEBICS = 30
    }
}
