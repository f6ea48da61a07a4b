/*
 * Sorts EbicsContact objects by ContactName, ignoring case. Any other object in the list is
 * compared by its ToString text, so mixed lists still sort.
 */
using System;
using System.Collections;

namespace Galvira.EBICS {
    // class EbicsContactNameComparer
    // ----------------------------
    public class EbicsContactNameComparer : IComparer {
        private static EbicsContactNameComparer g_aDefault = new EbicsContactNameComparer();
        public static EbicsContactNameComparer Default {
            get { return g_aDefault; }
        }

        public int Compare(Object x, Object y) {
            EbicsContact a = x as EbicsContact;
            EbicsContact b = y as EbicsContact;
            // String.Compare orders a null name before every non-null name, so contacts without
            // names sort first.
            String xs = (a != null) ? a.ContactName : x.ToString();
            String ys = (b != null) ? b.ContactName : y.ToString();
            return String.Compare(xs, ys, true);
        }
    }
}
