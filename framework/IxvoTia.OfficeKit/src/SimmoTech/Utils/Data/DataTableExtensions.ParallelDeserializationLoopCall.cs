/*
 * Delegate type for one indexed iteration of a parallel deserialization loop.
 */
namespace SimmoTech.Utils.Data
{
	internal delegate void ParallelDeserializationLoopCall(int index);
}
