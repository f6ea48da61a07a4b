/*
 * One variant holds a number, a text and at most one amount per value kind. Containers read
 * amounts through get, which rounds to two decimals and returns double.MaxValue for kinds never
 * added; the container checks treat that value as absent. Variants compare by Number.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Mibelix.Syleno.Charts.Enums;
using Mibelix.Syleno.Charts.Interfaces;

namespace Mibelix.Syleno.Charts.Classes
{
    //Datenelement welches verwendet wird, um Gesamtannahmen wir Nettobarwert, andere Ausgaben, Zinsausgaben sowie Einnahmen zu speichern
    //Die Datenelemente für Wertentwicklungsdiagramme werden eher in DataItemYear gespeichert
    [ClassInterface(ClassInterfaceType.None)]
    public class DataItemVariante : IDataItemVariante, IComparable
    {
        public int Number { get; set; }
        public string Text { get; set; }

        private Dictionary<EnumDataContainerValues, double> _dic =
            new Dictionary<EnumDataContainerValues, double>();

        public DataItemVariante()
        {
            // The default Number of int.MaxValue sorts unnumbered variants after numbered ones.
            this.Number = int.MaxValue;
            this.Text = "";
        }

        public void add(EnumDataContainerValues type, double value)
        {
            // Dictionary.Add throws ArgumentException when the same kind is added twice.
            _dic.Add(type, value);
        }

        public double get(EnumDataContainerValues type)
        {
            if (!_dic.ContainsKey(type))
            {
                return double.MaxValue;
            }

            // Math.Round rounds midpoints to even by default, so 0.125 becomes 0.12.
            return Math.Round(_dic[type], 2);
        }

        public int Count()
        {
            return _dic.Count;
        }

        public int CompareTo(object other)
        {
            // A non-variant argument throws InvalidCastException, and null throws
            // NullReferenceException.
            return Number.CompareTo(((DataItemVariante)other).Number);
        }
    }
}
