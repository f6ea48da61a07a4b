using System;
using System.IO;
using System.IO.Compression;
using Galvira.SubFS;

namespace Galvira.EBICS
{
    /// <summary>
    /// Provides methods for conversion between XML and typical EBICS ZIP containers
    /// that contain a single file plus a mandatory message digest.
    /// </summary>
    public sealed class EbicsZipper
    {
        /// <summary>EbicsZipper is a static, non-constructible class.</summary>
        private EbicsZipper()
        {
            throw new NotSupportedException();
        }


        /// <summary>Zips the given data to format used by the EBICS ZIP container.</summary>
        /// <remarks>Usually this method is only used for testing. Please note that EBICS clients
        /// usually compress the inner order XML *before* encrypting it.</remarks>
        public static EbicsDataBuffer Zip(EbicsDataBuffer d)
        {
            // 0b: CMF=0x78 (deflate, 32kB window)
            // 1b: FLG
            //  - xx000000: FLEVEL
            //  - 00x00000: FDICT
            //  - 000xxxxx: FCHECK
            EbicsDataBuffer b = new EbicsDataBuffer();
            b.AppendByte(0x78);
            b.AppendByte(0x01);

            // Deflate
            MemoryStream aMemoryStream = new MemoryStream();
            DeflateStream aDeflateStream = new DeflateStream(aMemoryStream, CompressionMode.Compress, true);
            aDeflateStream.Write(d.Bytes, d.Offset, d.Length);
            aDeflateStream.Close();
            byte[] vCBuf = aMemoryStream.GetBuffer();
            int nCSize = (int)aMemoryStream.Length;
            b.AppendByteArray(vCBuf, 0, nCSize);
            aMemoryStream.Close();

            // Adler32 checksum
            int iA1A2 = d.ComputeAdler32();
            b.AppendByte((Byte)((iA1A2 >> 24) & 0xFF));
            b.AppendByte((Byte)((iA1A2 >> 16) & 0xFF));
            b.AppendByte((Byte)((iA1A2 >> 8) & 0xFF));
            b.AppendByte((Byte)((iA1A2 >> 0) & 0xFF));

            return b;
        }

        /// <summary>Unzips the given data buffer which has the format used by the EBICS ZIP container</summary>
        /// <remarks>This method can be used when the result needs not to be stored in a file</remarks>
        public static EbicsDataBuffer Unzip(EbicsDataBuffer d)
        {
            if (d.Length < 6) { throw new EbicsException("Unzip: Input too short."); }

            // Parse header (RFC 1950, section 2.2)
            byte CMF = d[0];
            if ((CMF & 0x0F) != 0x08) { throw new EbicsException("Unzip: Unsupported CM."); }
            if ((CMF & 0xF0) != (0x07 << 4)) { throw new EbicsException("Unzip: Unsupported CINFO."); }
            byte FLG = d[1];
            if ((FLG & (1 << 5)) != 0) { throw new EbicsException("Unzip: FDICT not supported."); }
            if ((((CMF << 8) | FLG) % 31) != 0) { throw new EbicsException("Unzip: Bad FCHECK value."); }

            // Inflate
            MemoryStream aMemoryStream = new MemoryStream(d.Bytes, d.Offset + 2, d.Length - 6, false);
            EbicsDataBuffer b = new EbicsDataBuffer();
            byte[] vWriteBuf = new byte[0x4000];
            DeflateStream aDeflateStream = new DeflateStream(aMemoryStream, CompressionMode.Decompress);
            for (; ; )
            {
                int nRead = aDeflateStream.Read(vWriteBuf, 0, vWriteBuf.Length);
                if (nRead == 0) { break; }
                b.AppendByteArray(vWriteBuf, 0, nRead);
            }
            aDeflateStream.Close();

            // Total length of the input
            int nLength = d.Length;

            // Verify Adler-32
            int iA1A2inContainer = (int)(d[nLength - 4] << 24) | (d[nLength - 3] << 16) | (d[nLength - 2] << 8) | d[nLength - 1];
            int iA1A2 = b.ComputeAdler32();
            if (iA1A2inContainer != iA1A2) { throw new FormatException("Unzip: Bad Adler-32 checksum."); }

            return b;
        }

    }//class
} // namespace
