/*
 * Holds one labelled value with an exploded flag for the piece-based chart containers.
 */
using System;

namespace Mibelix.Syleno.Charts.Classes
{
    /// <summary>
    /// Chart Class for MBKM Immo Kap
    /// </summary>
    [System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
    public class DataItemPiece : Interfaces.IDataItemPiece
    {
        // Teilstück

        /// <summary>
        /// Text der im Tortenstück angezeigt werden soll.
        /// </summary>
        public string Text { get; set; }
        /// <summary>
        /// Wertdefinition
        /// </summary>
        private double _value = 0;

        /// <summary>
        /// Wertdefinition
        /// </summary>
        public double Value
        {
            // Stores the raw value but returns it rounded to two decimals with round-half-to-even.
            // For example, 0.125 reads back as 0.12 and 1234.567 as 1234.57.
            get { return System.Math.Round(this._value, 2); }
            set { this._value = value; }
        }

        /// <summary>
        /// Wegstehend
        /// </summary>
        public bool Exploded { get; set; }
    }
}
