// Stand-in for the vendor namespaces Galvira.SubFS, Galvira.CryptMath, Galvira.Crypt and Galvira.CryptAlg:
// 005 only names them in using lines, so each holds one internal placeholder that makes the namespace exist.
namespace Galvira.SubFS { internal static class Namespace { } }
namespace Galvira.CryptMath { internal static class Namespace { } }
namespace Galvira.Crypt { internal static class Namespace { } }
namespace Galvira.CryptAlg { internal static class Namespace { } }
