/*
 * Declares Diffie-Hellman key-generation modes, Random and Static, and a struct holding three
 * byte-array parameters.
 */
namespace Org.Mentalis.Security.Cryptography
{
	
	public enum DHKeyGeneration
	{
		Random,
		
		Static
	}

	
	public struct DHParameters
	{
		
		public byte[] P;
		
		public byte[] G;
		
		public byte[] X;
	}
}
