/*
 * Ranks primality confidence levels in ascending order, from ExtraLow up to Provable.
 */
namespace Mono.Math.Prime
{
	internal enum ConfidenceFactor
	{
		
		ExtraLow,
		
		Low,
		
		Medium,
		
		High,
		
		ExtraHigh,
		
		Provable
	}
}
