/*
 * Serves as the base for EBICS XML elements. Subclasses supply BuildXml and ParseXml. The Load and
 * Save overloads add stream, file and EbicsDataBuffer entry points on top of those two methods.
 */
using System;
using System.IO;
using System.Xml;

namespace Galvira.EBICS {
    // class EbicsElement
    // ---------------
    public abstract class EbicsElement
    {
        public abstract XmlElement BuildXml(XmlDocument xmlDocument, EbicsVersion nVersion);
        public abstract void ParseXml(XmlElement xmlElement, EbicsVersion nVersion);

        public void Load(Stream aStream, EbicsVersion nVersion) {
            if(aStream == null) throw new ArgumentNullException();
            if(!aStream.CanRead) throw new ArgumentException();

            XmlDocument xmlDocument = EbicsUtil.StreamToXml(aStream);
            // The document root is handed to the subclass, which checks its name where it chooses
            // to.
            ParseXml(xmlDocument.DocumentElement, nVersion);
        }

        public void Load(String sFileName, EbicsVersion nVersion) {
            if(sFileName == null) throw new ArgumentNullException();

            using(Stream aStream = File.OpenRead(sFileName))
            {
                Load(aStream, nVersion);
            }
        }

        public void Save(Stream aStream, EbicsVersion nVersion) {
            if(aStream == null) throw new ArgumentNullException();
            if(!aStream.CanWrite) throw new ArgumentException();

            XmlDocument xmlDocument = new XmlDocument();
            XmlElement  xmlElement = BuildXml(xmlDocument, nVersion);
            // The built element becomes the document root, so each save writes one element tree.
            xmlDocument.AppendChild(xmlElement);
            EbicsUtil.XmlToStream(xmlDocument, aStream);
        }

        public void Save(String sFileName, EbicsVersion nVersion) {
            if(sFileName == null) throw new ArgumentNullException();

            // File.Create truncates an existing file, so a save fully replaces the old contents.
            using(FileStream aStream = File.Create(sFileName))
            {
                Save(aStream, nVersion);
                aStream.Close();
            }
        }


        //  Convenience
        //  -----------

        public void FromBuffer(EbicsDataBuffer aBuffer, EbicsVersion nVersion) {
            using(Stream aStream = aBuffer.OpenRead()) {
                Load(aStream, nVersion);
                aStream.Close();
            }
        }

        public EbicsDataBuffer ToBuffer(EbicsVersion nVersion) {
            MemoryStream aStream = new MemoryStream();
            Save(aStream, nVersion);
            aStream.Flush();
            // GetBuffer returns the stream's internal array, which may be longer than the data, so
            // the buffer is given the stream's Length as its window.
            Byte[] vb = aStream.GetBuffer();
            int nLength = (int) aStream.Length;
            return new EbicsDataBuffer(vb, 0, nLength);
        }
    }
}
