namespace Galvira.EBICS
{
	/// <summary>
	/// XML element names of a generic order parameter.
	/// </summary>
	public static class EbicsParameterNames
	{
		public const string Parameter = "Parameter";
		public const string Name = "Name";
		public const string Value = "Value";
	}
}
