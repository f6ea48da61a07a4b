/*
 * Defines a PTK download order for a date range and turns the returned order data into protocol
 * text and parsed protocol entries. Any bound that is not given is passed on as DateTime.MinValue.
 */
using System;

namespace Galvira.EBICS
{
	public class EbicsOrderPTK : EbicsOrder
	{
		public EbicsOrderPTK() : this(System.DateTime.MinValue, System.DateTime.MinValue)
		{
		}

		public EbicsOrderPTK(System.DateTime tFrom) : this(tFrom, System.DateTime.MinValue)
		{
		}

		public EbicsOrderPTK(System.DateTime tFrom, System.DateTime tTo)
		{
			EbicsStandardOrderParams aOrderParams = new EbicsStandardOrderParams(tFrom, tTo);

			this.OrderType = EbicsOrderTypes.PTK;
			this.Upload = false;
			this.OrderAttribute = EbicsOrderAttributes.DZHNN;
			this.OrderParams = aOrderParams;
		}

		public string ProtocolText
		{
			get { return m_sProtocolText; }
		}

		public EbicsProtocolEntries ProtocolEntries
		{
			get { return m_vProtocolEntries; }
		}

		string m_sProtocolText = null;
		EbicsProtocolEntries m_vProtocolEntries = null;

		public override void ProcessResponseOrderData(EbicsVersion nVersion)
		{
			// Both results are cleared first, so an empty or missing response leaves them null
			// rather than stale.
			m_sProtocolText = null;
			m_vProtocolEntries = null;

			EbicsDataBuffer dOrderData = this.OrderData;
			if (dOrderData == null || dOrderData.Length == 0)
				return;

			m_sProtocolText = dOrderData.ToString();

			// Entries are parsed only from non-empty text; otherwise ProtocolEntries stays null.
			if (m_sProtocolText != null && m_sProtocolText != "")
			{
				// Parse Protocol Text
				m_vProtocolEntries = new EbicsProtocolEntries();
				m_vProtocolEntries.Parse(m_sProtocolText);
			}
		}
	}
}
