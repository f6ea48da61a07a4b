/*
 * A COM enum in which each nonzero value is a single, distinct bit from 1 to 0x40.
 */
using System;
using System.Runtime.InteropServices;

namespace TalvaTec;

[Guid("A2387281-256E-48E7-8458-6F624409061C")]
public enum mibelixKontoTyp
{
    /// <summary>
    /// None is 0, the value with no bit set.
    /// </summary>
    mibelixKontoNone = 0,
    mibelixKontoNormal = 1,
    mibelixKontoOffline = 2,
    mibelixKontoDepot = 4,
    mibelixKontoDepotOffline = 8,
    mibelixKontoGeldkarte = 0x10,
    mibelixKontoRechnung = 0x20,
    mibelixKontoPayPal = 0x40
}
