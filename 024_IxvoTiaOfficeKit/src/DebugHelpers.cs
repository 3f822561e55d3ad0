using System.Threading;

namespace IxvoTia.OfficeKit
{
    static class DebugHelpers
    {
        /// <summary>
        /// An unnamed thread gives "()".
        /// </summary>
        internal static string ThreadName { get { return "(" + Thread.CurrentThread.Name + ")"; } }
    }
}
