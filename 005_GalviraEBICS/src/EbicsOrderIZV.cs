/*
 * Defines an IZV upload order with standard order parameters; the byte-array constructor wraps the
 * given bytes as its order data.
 */
namespace Galvira.EBICS
{
	public class EbicsOrderIZV : EbicsOrder
	{
		public EbicsOrderIZV(byte[] vbDtaData) : this()
		{
			this.OrderData = new EbicsDataBuffer(vbDtaData);
		}

		public EbicsOrderIZV()
		{
			this.OrderType = EbicsOrderTypes.IZV;
			this.Upload = true;
			this.OrderAttribute = EbicsOrderAttributes.OZHNN;
			this.OrderParams = new EbicsStandardOrderParams();
		}
	}
}
