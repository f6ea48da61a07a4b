/*
 * Read-only dispatch interface over positioned entries: it gives a count and, for each position, a
 * label, a double value, and ColorR, ColorG and ColorB parts as separate shorts.
 */
using System.Runtime.InteropServices;



namespace Mibelix.Syleno.Charts.Interfaces
{
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IFremdmittelbausteine4Clipping
    {
        int count { get; }

        string getBezeichnung4Baustein(int pos);

        double getValue4Baustein(int pos);

        short getColorR4Baustein(int pos);

        short getColorG4Baustein(int pos);

        short getColorB4Baustein(int pos);
    }
}
