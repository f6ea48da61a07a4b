/*
 * Marks EBICS parse and protocol errors. Its constructors are internal, so only this assembly can
 * raise it.
 */
using System;

namespace Galvira.EBICS {
    // class EbicsException
    // ----------------
    public class EbicsException: Exception
    {
        internal EbicsException() {}
        internal EbicsException(String sMessage): base(sMessage) {}
        internal EbicsException(String sMessage, Exception xInner): base(sMessage, xInner) {}
    }
}
