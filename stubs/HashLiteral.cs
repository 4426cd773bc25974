// Stand-in for the outside hash library's HashLiteral (LORVIVIO.Base.Security.Cryptography),
// which this project does not ship. It computes the same string hash as the project's own
// PcMetadataWriter.atStringHash, which the generated code's ATSTRINGHASH macro expects too.
using ServiceConfig.Controller;

namespace LORVIVIO.Base.Security.Cryptography
{
	public static class HashLiteral
	{
		public static uint ComputeHash(string text, uint seed)
		{
			return PcMetadataWriter.atStringHash(text, seed);
		}
	}
}
