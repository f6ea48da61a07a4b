/*
 * A COM-visible enum with a fixed GUID that names the element kinds, so each member's integer
 * value is what crosses the COM boundary.
 */
using System;
using System.Runtime.InteropServices;

namespace TalvaTec;

[Guid("BF9DE832-D625-46C0-A3FE-C81970C60217")]
public enum HbElementTyp
{
    HbElementUnbekannt = 0,
    HbElementKIKBank = 1,
    HbElementKundenID = 2,
    HbElementKundenSystemID = 3,
    HbElementBenutzerkennung = 4,
    HbElementPIN = 5,
    /// <summary>
    /// The values jump from 5 to 100 and then rise in steps of 1 or 10, and COM callers use these
    /// exact numbers, so members must not be renumbered.
    /// </summary>
    HbElementKonto = 100,
    HbElementBLZ = 101,
    HbElementEmpfKonto = 110,
    HbElementEmpfBLZ = 111,
    HbElementEmpfName = 120,
    HbElementBetrag = 130,
    HbElementWaehrung = 131,
    HbElementTextSchl = 140,
    HbElementVWZ = 150
}
