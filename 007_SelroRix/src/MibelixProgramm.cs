/*
 * Names the programs that Connect, GetHandle and DoNotify target; each nonzero value is a single
 * distinct bit.
 */
using System;
using System.Runtime.InteropServices;

namespace SelroRix
{
    [Guid("9610A39F-7655-4774-AC43-A26D101BC2F6")]
    public enum MibelixProgramm
    {
        MibelixPrgNone = 0,
        MibelixPrgHomebanking = 1,
        MibelixPrgFreischalt = 2,
        MibelixPrgDepot = 4,
        MibelixPrgEbics = 0x40,
        MibelixPrgTicker = 0x80,
        MibelixPrgActiveX = 0x4000,
        MibelixPrgAdmin = 0x8000,
        /// <summary>
        /// alPgmQuavaVel shares 0x40 with MibelixPrgEbics, so formatting 0x40 may show either name.
        /// </summary>
        alPgmQuavaVel = MibelixPrgEbics
    }
}
