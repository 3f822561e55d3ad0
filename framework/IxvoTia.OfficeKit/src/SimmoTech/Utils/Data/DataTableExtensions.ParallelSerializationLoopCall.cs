/*
 * Delegate type for one indexed serialization iteration that also receives the DataTable.
 */
using System.Data;

namespace SimmoTech.Utils.Data
{
	internal delegate void ParallelSerializationLoopCall(int index, DataTable table);
}
