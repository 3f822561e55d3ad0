/*
 * Declares an internal, serializable exception type whose constructors pass their arguments
 * unchanged to Exception.
 */
using System;
using System.Runtime.Serialization;

namespace IxvoTia.OfficeKit.Security
{
	[Serializable]
	internal class NoObfuscatedSignedArrayFormat : Exception
	{
		public NoObfuscatedSignedArrayFormat()
		{
		}

		public NoObfuscatedSignedArrayFormat(string message) : base(message)
		{
		}

		public NoObfuscatedSignedArrayFormat(string message, Exception innerException) : base(message, innerException)
		{
		}

		/// <summary>
		/// Deserialization calls this constructor to restore the base Exception state stored in
		/// info.
		/// </summary>
		protected NoObfuscatedSignedArrayFormat(SerializationInfo info, StreamingContext context) : base(info, context)
		{
		}
	}
}
