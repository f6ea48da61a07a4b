using System.Xml.Serialization;
using Galvira.Crypto;

// The default namespace used for outgoing messages only depends on the EBICS
// version associated with the sending subscriber. In this implementation, this
// means the selected value of EbicsVersionConverter.GetEbicsNamespace(),
// rather than the namespace of any incoming messages.

namespace Galvira.EBICS {
}
