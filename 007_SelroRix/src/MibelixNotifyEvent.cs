/*
 * Lists the event types passed to DoNotify and to the Notify sink, numbered in order from 0 to 5.
 */
using System;
using System.Runtime.InteropServices;

namespace SelroRix
{
    [Guid("129BAA20-5596-4D8E-BA92-1635B325387E")]
    public enum MibelixNotifyEvent
    {
        MibelixEventNONE = 0,
        MibelixEventACTIVATE = 1,
        MibelixEventUSERCHANGE = 2,
        MibelixEventUSEREDIT = 3,
        MibelixEventFREISCHALT = 4,
        MibelixEventReminder = 5
    }
}
