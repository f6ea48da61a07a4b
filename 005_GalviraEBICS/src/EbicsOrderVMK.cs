/*
 * Defines a VMK download order for an optional date range; constructors with fewer dates pass
 * DateTime.MinValue to the standard order parameters for each missing bound.
 */
using System;

namespace Galvira.EBICS
{
	public class EbicsOrderVMK : EbicsOrder
	{
		public EbicsOrderVMK() : this(System.DateTime.MinValue, System.DateTime.MinValue)
		{
		}

		public EbicsOrderVMK(System.DateTime tFrom) : this(tFrom, System.DateTime.MinValue)
		{
		}

		public EbicsOrderVMK(System.DateTime tFrom, System.DateTime tTo)
		{
			EbicsStandardOrderParams aOrderParams = new EbicsStandardOrderParams(tFrom, tTo);

			this.OrderType = EbicsOrderTypes.VMK;
			this.Upload = false;
			this.OrderAttribute = EbicsOrderAttributes.DZHNN;
			this.OrderParams = aOrderParams;
		}
	}
}
