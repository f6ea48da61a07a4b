/*
 * Serializes XML elements into a byte buffer in a canonical text form: attributes are sorted,
 * namespace declarations come first, text is escaped by fixed rules, and comments and processing
 * instructions are dropped. Each public overload calls _WriteXmlElement for each top element; that
 * method writes through a StreamWriter into memory and appends the bytes to the result buffer.
 * _WriteCanonicalXml recurses over the children. Only the outermost call gets fRoot set to true,
 * so only that element inherits namespace declarations from its ancestors.
 */
#region Using directives
using System;

using System.IO;
using System.Collections;

using System.Xml;
#endregion

namespace Galvira.EBICS
{
#region class EbicsCanonicalizer
	public sealed class EbicsCanonicalizer
	{
#region No instances
		/// <summary>
		/// The class only holds static methods; the throwing private constructor prevents
		/// instances.
		/// </summary>
		private EbicsCanonicalizer()
		{
			throw new NotSupportedException();
		}
#endregion

#region Public Methods
		/// <summary>
		/// Each node's output is appended in list order to one buffer; every node must be an
		/// XmlElement, or the cast throws InvalidCastException.
		/// </summary>
		public static EbicsDataBuffer CanonicalXml(XmlNodeList aNodeList)
		{
			if (aNodeList == null)
				throw new ArgumentNullException();

			EbicsDataBuffer aResult = new EbicsDataBuffer();

			foreach (XmlNode aNode in aNodeList)
			{
				_WriteXmlElement(aResult, (XmlElement)aNode);
			}

			return aResult;
		}

		public static EbicsDataBuffer CanonicalXml(XmlNode xmlNode)
		{
			if (xmlNode == null)
				throw new ArgumentNullException();

			EbicsDataBuffer aResult = new EbicsDataBuffer();

			_WriteXmlElement(aResult, (XmlElement)xmlNode);
			return aResult;
		}
#endregion

#region Private Methods
		private static void _WriteXmlElement(EbicsDataBuffer dBuffer, XmlElement xmlElement)
		{
			// The StreamWriter uses UTF-8 without a byte-order mark, so the buffer receives the
			// UTF-8 bytes of the canonical text.
			MemoryStream memStream = new MemoryStream(10*1000);

			StreamWriter aWriter = new StreamWriter(memStream);

			_WriteCanonicalXml(aWriter, xmlElement, true);

			aWriter.Flush();

			// GetBuffer returns the whole internal array, which can be longer than the written
			// data, so only Length bytes are appended.
			byte[] bytes = memStream.GetBuffer();
			int size = (int)memStream.Length;

			dBuffer.AppendByteArray(bytes, 0, size);

			aWriter.Close();
		}

		// Xml canonicalization according to:
		//	W3C Recommendation  http://www.w3.org/TR/2001/REC-xml-c14n-20010315
		// and
		//	http://www.w3.org/TR/xml-c14n
		// using exclusive xml canonicalization according to W3C working draft, see
		//	http://www.w3.org/TR/xml-exc-c14n

		private static void _WriteCanonicalXml(TextWriter aWriter, XmlElement xmlElement, bool fRoot)
		{
			// Sort all attributes, namespace attributes first

			ArrayList attrNamespaces = new ArrayList(8);
			ArrayList attrStandard = new ArrayList(8);

			foreach (XmlAttribute aAttribute in xmlElement.Attributes)
			{
				if (_IsNamespaceAttribute(aAttribute))
				{
					attrNamespaces.Add(aAttribute.Clone());
				}
				else
				{
					attrStandard.Add(aAttribute.Clone());
				}
			}

			// The walk goes from the parent upward, and a prefix is added only if it has not been
			// collected yet. So the element's own declaration wins, then the nearest ancestor's,
			// over any further up.
			if (fRoot)
			{
				// all ancestor namespace declarations
				// (see W3C "Exclusive XML Canonicalization" working draft, Jul 2002)

				XmlNode aAncestorNode = xmlElement.ParentNode;

				while (aAncestorNode != null && aAncestorNode.NodeType == XmlNodeType.Element)
				{
					foreach (XmlAttribute aAttribute in aAncestorNode.Attributes)
					{
						if (_IsNamespaceAttribute(aAttribute))
						{
							if(!_ContainsNamespaceAttribute(attrNamespaces, aAttribute))
							{
								attrNamespaces.Add(aAttribute.Clone());
							}
						}
					}
					aAncestorNode = aAncestorNode.ParentNode;
				}

				// Adds an xmlns attribute holding the in-scope default namespace, unless the
				// element or an ancestor already supplied one.
				string sDefaultNamespace = xmlElement.GetNamespaceOfPrefix(String.Empty);
				{
					XmlAttribute xattr = xmlElement.OwnerDocument.CreateAttribute("xmlns");
					xattr.Value = sDefaultNamespace;
					if (!_ContainsNamespaceAttribute(attrNamespaces, xattr))
					{
						attrNamespaces.Add(xattr);
					}
				}
			}

			// Example: the declarations xmlns:b, xmlns and xmlns:a are written as xmlns, xmlns:a,
			// xmlns:b. Ordinary attributes are ordered by namespace URI and then by local name, so
			// unprefixed ones, which have an empty URI, come before any namespaced attribute.
			attrNamespaces.Sort(0, attrNamespaces.Count, new NamespaceComparer());
			attrStandard.Sort(0, attrStandard.Count, new AttributeComparer());

			aWriter.Write('<');
			aWriter.Write(xmlElement.Name);

			if (attrNamespaces.Count > 0 || attrStandard.Count > 0)
			{
				foreach (XmlAttribute aAttribute in attrNamespaces)
				{
					_WriteXmlAttribute(aWriter, aAttribute);
				}

				foreach (XmlAttribute aAttribute in attrStandard)
				{
					_WriteXmlAttribute(aWriter, aAttribute);
				}
			}

			aWriter.Write('>');

			// Child elements recurse with fRoot set to false. Text, whitespace and CDATA are all
			// written as escaped character data, so a CDATA section loses its markers, while every
			// other node type produces no output.
			foreach(XmlNode aChildNode in xmlElement.ChildNodes)
			{
				switch (aChildNode.NodeType)
				{
					case XmlNodeType.Element:
						_WriteCanonicalXml(aWriter, (XmlElement)aChildNode, false);
						break;
					case XmlNodeType.Text:
					case XmlNodeType.Whitespace:
					case XmlNodeType.SignificantWhitespace:
					case XmlNodeType.CDATA:
						_WriteXmlText(aWriter, aChildNode.Value);
						break;
					// Text above, Element aboved, are the only significant nodes:
					case XmlNodeType.None:
					case XmlNodeType.EndElement:
					case XmlNodeType.EndEntity:
					case XmlNodeType.XmlDeclaration:
					case XmlNodeType.Notation:
					case XmlNodeType.Entity:
					case XmlNodeType.DocumentFragment:
					case XmlNodeType.DocumentType:
					case XmlNodeType.Comment:
					case XmlNodeType.EntityReference:
					case XmlNodeType.ProcessingInstruction:
					case XmlNodeType.Document:
						break;
				}
			}

			// An empty element is still written as a start and end tag pair, for example <a></a>,
			// never as <a/>.
			aWriter.Write('<');
			aWriter.Write('/');
			aWriter.Write(xmlElement.Name);
			aWriter.Write('>');
		}

		private static bool _IsNamespaceAttribute(XmlAttribute xmlAttribute)
		{
			string sAttrName = xmlAttribute.Name;

			return (sAttrName.StartsWith("xmlns:") || sAttrName == "xmlns"); 
		}

		private static bool _ContainsNamespaceAttribute(ArrayList vAttributes, XmlAttribute xmlAttribute)
		{
			foreach (Object aObject in vAttributes)
			{
				// Names are compared as written, so an xmlns:a that is already collected blocks
				// any further xmlns:a, whatever its value.
				if (((XmlAttribute)(aObject)).Name == xmlAttribute.Name)
				{
					return true;
				}
			}
			return false;
		}

		private static void _WriteXmlAttribute(TextWriter aWriter, XmlAttribute xmlAtt)
		{
			aWriter.Write(' ');
			aWriter.Write(xmlAtt.Name);
			aWriter.Write('=');
			aWriter.Write('"');
			_WriteXmlAttrText(aWriter, xmlAtt.Value);
			aWriter.Write('"');
		}

		private static void _WriteXmlText(TextWriter aWriter, string sText)
		{
			if (sText == null)
				return;

			int nLength = sText.Length;

			for (int i=0; i<nLength; ++i)
			{
				char aChar = sText[i];

				switch (aChar)
				{
					case '&':
						aWriter.Write(@"&amp;");
						break;
					case '<':
						aWriter.Write(@"&lt;");
						break;
					case '>':
						aWriter.Write(@"&gt;");
						break;
					// Line endings are normalized. A CR followed by LF is dropped and the LF is
					// written next, and a lone CR is written as LF, so "a\r\nb" and "a\rb" both
					// become a, LF, b.
					case (char)0x0D:
						if (i + 1 == nLength || sText[i+1] != (char)0x0A)
							aWriter.Write((char)0x0A);
						break;

					default:
						aWriter.Write(aChar);
						break;
				}
			}
		}

		private static void _WriteXmlAttrText(TextWriter aWriter, string sText)
		{
			if (sText == null)
				return;

			// Attribute values escape &, < and the double quote, and write tab, LF and CR as
			// character references; > is written unchanged.
			foreach (char aChar in sText)
			{
				switch (aChar)
				{
					case '&':
						aWriter.Write(@"&amp;");
						break;
					case '<':
						aWriter.Write(@"&lt;");
						break;
					case '"':
						aWriter.Write(@"&quot;");
						break;
					case (char)0x09:
						aWriter.Write(@"&#x9;");
						break;
					case (char)0x0A:
						aWriter.Write(@"&#xA;");
						break;
					case (char)0x0D:
						aWriter.Write(@"&#xD;");
						break;
					default:
						aWriter.Write(aChar);
						break;
				}
			}
		}
#endregion

#region class Comparer(s)
		class NamespaceComparer : IComparer
		{
			int IComparer.Compare(Object x, Object y)
			{
				XmlAttribute xmlAttrX = x as XmlAttribute;
				XmlAttribute xmlAttrY = y as XmlAttribute;

				if (xmlAttrX == null || xmlAttrY == null)
					throw new ArgumentException();

				// The default declaration xmlns sorts before every prefixed one. Prefixed
				// declarations are compared ordinally by their prefix, which is the LocalName of
				// an xmlns:p attribute.
				bool fXmlns = (xmlAttrX.Name == "xmlns");
				bool fOtherXmlns = (xmlAttrY.Name == "xmlns");

				if (fXmlns && fOtherXmlns)
					return 0;

				if (fXmlns)
					return -1;

				if (fOtherXmlns)
					return 1;

				return String.CompareOrdinal(xmlAttrX.LocalName, xmlAttrY.LocalName);
			}
		}

		class AttributeComparer : IComparer
		{
			int IComparer.Compare(Object x, Object y)
			{
				XmlAttribute xmlAttrX = x as XmlAttribute;
				XmlAttribute xmlAttrY = y as XmlAttribute;

				if (xmlAttrX == null || xmlAttrY == null)
					throw new ArgumentException();

				int nResult = String.CompareOrdinal(xmlAttrX.NamespaceURI, xmlAttrY.NamespaceURI);

				if (nResult != 0)
					return nResult;

				return String.CompareOrdinal(xmlAttrX.LocalName, xmlAttrY.LocalName);                
			}
		}
#endregion
	}
#endregion
}
