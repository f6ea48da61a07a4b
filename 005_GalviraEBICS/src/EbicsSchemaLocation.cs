/*
 * Lists the kinds of schema location, from Default up to HEV.
 */
namespace Galvira.EBICS
{
	public enum EbicsSchemaLocation
	{
		Default = 0,
		Request = 1,
		KeyManagementRequest = 2,
		Orders = 3,
		HEV = 4
	}
}
