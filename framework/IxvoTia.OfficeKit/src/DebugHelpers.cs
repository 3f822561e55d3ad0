using System.Text;
using System.Threading;

namespace IxvoTia.OfficeKit.Helpers
{
    public static class DebugHelpers
    {
        /// <summary>
        /// An unnamed thread gives "()".
        /// </summary>
        internal static string ThreadName { get { return "(" + Thread.CurrentThread.Name + ")"; } }

        /// <summary>
        /// Text aus UTF-8-Bytes (z.B. XML, JSON, HTML eines Dienstes); null bleibt null.
        /// </summary>
        public static string GetText(this byte[] Data)
        {
            return Data == null ? null : Encoding.UTF8.GetString(Data);
        }

        /// <summary>
        /// UTF-8-Bytes eines Textes; null bleibt null.
        /// </summary>
        public static byte[] GetBytes(string Text)
        {
            return Text == null ? null : Encoding.UTF8.GetBytes(Text);
        }
    }
}
