/*
 * Delegate type for a primality check on a BigInteger at a chosen confidence level.
 */
namespace Mono.Math.Prime
{
	internal delegate bool PrimalityTest(BigInteger bi, ConfidenceFactor confidence);
}
