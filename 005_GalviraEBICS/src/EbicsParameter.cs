/*
 * Holds one named parameter whose value may be a string, an int, a bool or null, and converts it
 * to and from a Parameter XML element with Name and Value children. Type and ValueString derive
 * the XML type label and the text from the value. While the parameter belongs to an
 * EbicsParameters collection, changing Name or Value through the properties raises that
 * collection's Changed event; ParseXml sets the fields without raising it.
 */
using System;
using System.Xml;

namespace Galvira.EBICS
{
	public class EbicsParameter : EbicsElement
	{
		public EbicsParameters Parent
		{
			get { return m_vParameters; }
		}

		public string Name
		{
			get
			{
				return m_sName;
			}
			set
			{
				// The trimmed name is stored, and the event fires only when it differs from the
				// current name.
				string sName = EbicsUtil.Trim(value);
				if (sName != m_sName)
				{
					m_sName = sName;
					_OnChanged();
				}
			}
		}

		public object Value
		{
			get
			{
				return m_aValue;
			}
			set
			{
				// Any other type, such as a long or a DateTime, throws before the value is stored.
				if (value != null && !(value is string) && !(value is int) && !(value is bool))
					throw new ArgumentException("EbicsParameter: Unsupported value type.");

				if (value != m_aValue)
				{
					m_aValue = value;
					_OnChanged();
				}
			}
		}

		public string ValueString
		{
			get
			{
				if (m_aValue == null)
					return String.Empty;

				if (m_aValue is string)
					return (string)m_aValue;

				// XmlConvert gives culture-independent text: 42 becomes "42" and true becomes
				// "true".
				if (m_aValue is int)
					return XmlConvert.ToString((int)m_aValue);

				if (m_aValue is bool)
					return XmlConvert.ToString((bool)m_aValue);

				return null;
			}
		}

		public string Type
		{
			get
			{
				// A null value is reported as a string, which matches its empty ValueString.
				if (m_aValue == null || m_aValue is string)
					return "string";

				if (m_aValue is int)
					return "int";

				if (m_aValue is bool)
					return "boolean";

				return null;
			}
		}

		public override System.Xml.XmlElement BuildXml(System.Xml.XmlDocument xmlDocument, EbicsVersion nVersion)
		{
			if (!_Validate())
				throw new System.InvalidOperationException("EbicsParameter.BuildXml");

			string sEbicsNamespace = EbicsVersionConverter.GetEbicsNamespace(nVersion);
			
			XmlElement xmlParameter = xmlDocument.CreateElement(EbicsParameterNames.Parameter, sEbicsNamespace);

			XmlElement xmlName = xmlDocument.CreateElement(EbicsParameterNames.Name, sEbicsNamespace);
			xmlName.InnerText = m_sName;
			xmlParameter.AppendChild(xmlName);

			XmlElement xmlValue = xmlDocument.CreateElement(EbicsParameterNames.Value, sEbicsNamespace);
			
			xmlValue.InnerText = this.ValueString;
			
			string sParameterType = this.Type;
			// The Type attribute is written only for non-string values, as in <Value
			// Type="int">42</Value>; ParseXml treats a missing attribute as a string.
			if (sParameterType != "string")
				xmlValue.SetAttribute("Type", sParameterType);
			
			xmlParameter.AppendChild(xmlValue);

			return xmlParameter;
		}

		public override void ParseXml(System.Xml.XmlElement xmlElement, EbicsVersion nVersion)
		{
			if (xmlElement.LocalName != EbicsParameterNames.Parameter)
				throw new EbicsException("EbicsParameter: Bad XML");

			m_sName = null;
			m_aValue = null;

			string sEbicsNamespace = EbicsVersionConverter.GetEbicsNamespace(nVersion);

			XmlElement xmlName  = xmlElement[EbicsParameterNames.Name,  sEbicsNamespace];
			XmlElement xmlValue = xmlElement[EbicsParameterNames.Value, sEbicsNamespace];
			if (xmlName == null || xmlValue == null)
				throw new EbicsException("EbicsParameter: Bad XML");

			string sName = xmlName.InnerText;
			string sValue = xmlValue.InnerText;
			// GetAttribute returns an empty string when Type is absent, and the "" case below
			// handles that.
			string sType = xmlValue.GetAttribute("Type");

			if (sName == null || sName == "")
				throw new EbicsException("EbicsParameter: Bad XML");

			m_sName = sName;
			
			switch (sType)
			{
				case "string":
				case "":
					m_aValue = sValue;
					break;

				case "int":
					// Bad text, such as "abc" for an int, throws a FormatException after the name
					// has already been stored.
					m_aValue = XmlConvert.ToInt32(sValue);
					break;

				case "boolean":
					m_aValue = XmlConvert.ToBoolean(sValue);
					break;

				default:
					throw new System.NotSupportedException("EbicsParameter: Unsupported type!");
			}
		}

		internal void SetParent(EbicsParameters vParameters)
		{
			m_vParameters = vParameters;
		}

		void _OnChanged()
		{
			// A parameter that belongs to no collection changes without raising any event.
			if (m_vParameters != null)
				m_vParameters.OnChanged(System.EventArgs.Empty);
		}

		private bool _Validate()
		{
			return m_sName != null && m_sName != String.Empty;
		}

		private string m_sName = null;
		private object m_aValue = null;
		private EbicsParameters m_vParameters = null;
	}
}
