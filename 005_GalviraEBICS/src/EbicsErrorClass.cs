namespace Galvira.EBICS
{
	/// <summary>
	/// Specifies the level of severity of an error reported by the server.
	/// </summary>
	public enum EbicsErrorClass
	{
		Undefined = -1,
		Information = 0,
		Note = 1,
		Warning = 3,
		RecoverableError = 6,
		NonRecoverableError = 9
	}
}
