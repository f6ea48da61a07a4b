using System.Collections;

namespace Galvira.EBICS
{
	/// <summary>
	/// Provides user name and host info to an IEbicsSecurityMedium.
	/// In programs that do not use an IEbicsContactFolder,
	/// EbicsConnection automatically supplies a basic contact folder.
	/// </summary>
	public interface IEbicsContactFolder : ICollection
	{
		void Add(EbicsContact aContact);
		void Update(EbicsContact aContact);
		void Remove(EbicsContact aContact);
	}
}
