/*
 * Implements a growable byte buffer used to build and hold EBICS payloads, viewed as a window
 * (offset, length) into a backing array. The append methods reserve room through _Ensure, which
 * reallocates with spare capacity and moves the data to offset zero. Readers such as OpenRead,
 * ToBase64, ToHex, ToArray and the digest and checksum methods use only that window. Buffers built
 * from an existing array share it rather than copying it, so changes through either side are seen
 * by both.
 */
using System;
using System.Text;
using System.IO;

using Galvira.Crypto;

namespace Galvira.EBICS {
    // class EbicsDataBuffer
    // ------------------
    public class EbicsDataBuffer
    {
        /// <summary>
        /// Code page 1252 is the shared default for AppendString and ToString(); the setter
        /// restores it when given null.
        /// </summary>
        static private Encoding g_aDefaultEncoding = Encoding.GetEncoding(1252);
        public static Encoding DefaultEncoding {
            get { return g_aDefaultEncoding; }
            set { g_aDefaultEncoding = (value != null) ? value : Encoding.GetEncoding(1252); }
        }

        //  Constructors
        //  ------------

        public EbicsDataBuffer() {
            // The default constructor starts with Reserve bytes of room (512 unless changed later)
            // and length zero.
            m_nCapacity = m_nReserve;
            m_vbBytes = new Byte[m_nCapacity];
        }

        public EbicsDataBuffer(int nInitialCapacity) {
            if(nInitialCapacity < 0) throw new ArgumentOutOfRangeException();

            m_nCapacity = nInitialCapacity;
            m_vbBytes = new Byte[m_nCapacity];
        }

        public EbicsDataBuffer(Byte[] vbBytes, int nOffset, int nLength) {
            if(vbBytes == null) throw new ArgumentNullException();
            if((nOffset < 0) || (nLength < 0) || (nOffset + nLength > vbBytes.Length))  throw new ArgumentOutOfRangeException();

            // Keeps a reference to the caller's array with no copy; capacity equals nLength, so
            // the first append that grows the buffer copies into a new array starting at offset
            // zero.
            m_vbBytes = vbBytes;
            m_nOffset = nOffset;
            m_nLength = nLength;
            m_nCapacity = nLength;
        }

        public EbicsDataBuffer(Byte[] vbBytes) {
            if(vbBytes == null) throw new ArgumentNullException();

            m_vbBytes = vbBytes;
            m_nOffset = 0;
            m_nLength = vbBytes.Length;
            m_nCapacity = m_nLength;
        }

        public EbicsDataBuffer(String sBase64) {
            if(sBase64 == null) throw new ArgumentNullException();

            // FromBase64String throws FormatException on text that is not valid Base64.
            m_vbBytes = Convert.FromBase64String(sBase64);
            m_nOffset = 0;
            m_nLength = m_vbBytes.Length;
            m_nCapacity = m_nLength;
        }


        //  Instance Members
        //  ----------------

        public void AppendByte(Byte b) {
            _Ensure(m_nLength + 1);
            m_vbBytes[m_nOffset + m_nLength++] = b;
        }

        public void AppendBytes(Byte b, int nCount) {
            // nCount of zero or less writes nothing, because the loop stops at once.
            _Ensure(m_nLength + nCount);
            while(nCount-- > 0) m_vbBytes[m_nOffset + m_nLength++] = b;
        }

        public void AppendByteArray(Byte[] vbBytes, int nOffset, int nLength) {
            if(vbBytes == null) throw new ArgumentNullException();
            if((nOffset < 0) || (nLength < 0) || (nOffset + nLength > vbBytes.Length))  throw new ArgumentOutOfRangeException();

            _Ensure(m_nLength + nLength);
            // BlockCopy copies from the source window to just after the current data.
            System.Buffer.BlockCopy(vbBytes, nOffset, m_vbBytes, m_nOffset + m_nLength, nLength);
            m_nLength += nLength;
        }

        public void AppendByteArray(Byte[] vbBytes) {
            // Passing null throws NullReferenceException here, before the range checks of the
            // three-argument overload run.
            AppendByteArray(vbBytes, 0, vbBytes.Length);
        }

        public void AppendDataBuffer(EbicsDataBuffer aByteBuffer) {
            if(aByteBuffer == null) throw new ArgumentNullException();

            // Reads the other buffer's window directly; only its nLength bytes from its offset are
            // copied.
            _Ensure(m_nLength + aByteBuffer.m_nLength);
            System.Buffer.BlockCopy(aByteBuffer.m_vbBytes, aByteBuffer.m_nOffset, m_vbBytes, m_nOffset + m_nLength, aByteBuffer.m_nLength);
            m_nLength += aByteBuffer.m_nLength;
        }

        public void AppendString(String s) {
            if(s == null) throw new ArgumentNullException();

            Byte[] vb = g_aDefaultEncoding.GetBytes(s);
            AppendByteArray(vb);
        }

        /// <summary>
        /// Writes the low nLength bytes of i, least significant first. For example i = 0x1234 with
        /// nLength 3 appends 0x34, 0x12, 0x00.
        /// </summary>
        public void AppendInteger(int i, int nLength) {
            if(nLength < 0) throw new ArgumentOutOfRangeException();

            _Ensure(m_nLength + nLength);
            while(nLength > 0) {
                m_vbBytes[m_nOffset + m_nLength++] = (Byte) (i & 0xFF);
                // Arithmetic shift, so a negative i fills the higher bytes with 0xFF rather than
                // 0x00.
                i >>= 8;
                nLength -= 1;
            }
        }

        public int AppendByteStream(Stream aStream, int nLength) {
            if(aStream == null) throw new ArgumentNullException();
            // Int32.MaxValue is refused here, before _Ensure adds it to the current length.
            if(nLength < 0 || nLength == Int32.MaxValue)  throw new ArgumentOutOfRangeException();

            // A positive length reads at most that many bytes into room reserved up front; zero
            // means read until the stream ends.
            if(nLength > 0) {
                _Ensure(m_nLength + nLength);
                int nLeft = nLength;
                while(nLeft > 0) {
                    int nCount = aStream.Read(m_vbBytes, m_nOffset + m_nLength, nLeft);
                    // Read returning 0 means end of stream, so the count returned can be less than
                    // nLength.
                    if(nCount == 0) break;
                    m_nLength += nCount;
                    nLeft -= nCount;
                }
                return nLength - nLeft;
            } else {
                // With no length given, data is read in 200000-byte chunks and appended, growing
                // the buffer as needed.
                Byte[] vb = new Byte[200000];
                int nTotal = 0;
                while(true) {
                    int nCount = aStream.Read(vb, 0, vb.Length);
                    if(nCount == 0) break;
                    AppendByteArray(vb, 0, nCount);
                    nTotal += nCount;
                }
                return nTotal;
            }
        }

        public Stream OpenRead() {
            // The stream is read-only and covers only the window; it shares the array, so later
            // writes to this buffer show through it.
            return new MemoryStream(m_vbBytes, m_nOffset, m_nLength, false);
        }

        /// <summary>
        /// Hashes only the window's bytes and returns the digest in a new buffer that wraps the
        /// array HashFinal returned.
        /// </summary>
        internal EbicsDataBuffer ComputeDigest(CryDigest aDigest) {
            aDigest.Initialize();
            aDigest.HashCore(m_vbBytes, m_nOffset, m_nLength);
            return new EbicsDataBuffer(aDigest.HashFinal());
        }


        //  Properties
        //  ----------

        public Byte[] Bytes
        {
            // Returns the whole backing array, which may hold bytes before Offset and after Offset
            // + Length.
            get { return m_vbBytes; }
        }

        public Byte this[int i]
        {
            get {
                if(i < 0 || i >= m_nLength) throw new ArgumentOutOfRangeException();

                return m_vbBytes[m_nOffset + i];
            }
            set {
                if(i < 0 || i >= m_nLength) throw new ArgumentOutOfRangeException();

                m_vbBytes[m_nOffset + i] = value;
            }
        }

        public int Offset
        {
            get { return m_nOffset; }
        }

        public int Length
        {
            get { return m_nLength; }
            set {
                if(value < 0) throw new ArgumentOutOfRangeException();
                // Growing the length fills the new bytes with zeros, since a reused array may
                // still hold old data; shrinking just moves the end.
                if(value > m_nLength) {
                    _Ensure(value);
                    for(int i = m_nLength; i < value; i++) m_vbBytes[m_nOffset + i] = 0;
                }
                m_nLength = value;
            }
        }

        public int Capacity
        {
            get { return m_nCapacity; }
            set {
                if(value < 0) throw new ArgumentOutOfRangeException();
                // Only grows: a value at or below the current capacity does nothing, and a larger
                // one goes through _Realloc, which also adds Reserve.
                _Ensure(value);
            }
        }

        private int m_nReserve = 512;
        public int Reserve
        {
            get { return m_nReserve; }
            set {
                // Zero is refused so that each reallocation adds real spare room.
                if(value <= 0) throw new ArgumentOutOfRangeException();
                m_nReserve = value;
            }
        }


        //  Instance
        //  --------

        public String ToBase64() {
            return Convert.ToBase64String(m_vbBytes, m_nOffset, m_nLength);
        }

        public String ToHex() {
            return CryUtil.HexFromByteArray(m_vbBytes, m_nOffset, m_nLength);
        }

        override public String ToString() {
            return ToString(g_aDefaultEncoding);
        }

        public String ToString(Encoding aEncoding) {
            return aEncoding.GetString(m_vbBytes, m_nOffset, m_nLength);
        }

        public Byte[] ToArray() {
            Byte[] vb = new Byte[m_nLength];
            // Makes a copy, so the result is independent of this buffer's array.
            if(m_nLength > 0) System.Buffer.BlockCopy(m_vbBytes, m_nOffset, vb, 0, m_nLength);
            return vb;
        }

        public EbicsDataBuffer Clone() {
            return new EbicsDataBuffer(ToArray());
        }

        public bool Compare(Byte[] vbBytes, int nOffset, int nLength) {
            if(vbBytes == null) throw new ArgumentNullException();

            // Buffers of different lengths are never equal; if nOffset + nLength runs past
            // vbBytes, indexing throws.
            if(m_nLength != nLength) return false;
            for(int i = 0; i < nLength; i++) {
                if(m_vbBytes[m_nOffset + i] != vbBytes[nOffset + i]) return false;
            }
            return true;
        }

        public bool Compare(EbicsDataBuffer dBuffer) {
            return Compare(dBuffer.Bytes, dBuffer.Offset, dBuffer.Length);
        }

        /// <summary>
        /// Adler-32 checksum over the window. An empty buffer gives 1; a single byte 97 gives s1 =
        /// 98 and s2 = 98, so the result is 98 × 65536 + 98 = 6422626.
        /// </summary>
        public int ComputeAdler32() {
            const uint BASE = 65521;
            uint s1 = 1;
            uint s2 = 0;
            int nEnd = m_nOffset + m_nLength;
            for(int i = m_nOffset; i < nEnd; i++) {
                s1 = (s1 + m_vbBytes[i]) % BASE;
                s2 = (s2 + s1) % BASE;
            }
            // A high s2 sets the top bit, so the result can be negative when cast to int.
            return (int) ((s2 << 16) + s1);
        }


        //  Private methods
        //  ---------------

        private void _Ensure(int nCapacity) {
            if(nCapacity > m_nCapacity) _Realloc(nCapacity);
        }

        private void _Realloc(int nCapacity) {
            int nRealCapacity;
            // Caps the size at Int32.MaxValue instead of letting nCapacity + m_nReserve overflow.
            if(nCapacity >= Int32.MaxValue - m_nReserve) nRealCapacity = Int32.MaxValue;
            else nRealCapacity = nCapacity + m_nReserve;
            Byte[] vb = new Byte[nRealCapacity];
            if(m_nLength > 0) System.Buffer.BlockCopy(m_vbBytes, m_nOffset, vb, 0, m_nLength);
            m_nCapacity = nRealCapacity;
            m_vbBytes = vb;
            // The data now starts at index 0 of the new array, which also separates the buffer
            // from any array a caller passed in.
            m_nOffset = 0;
        }


        //  Fields
        //  ------

        private int m_nCapacity;
        private Byte[] m_vbBytes;
        private int m_nOffset;
        private int m_nLength;
    }
}
