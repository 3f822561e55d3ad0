using System;

namespace IxvoTia.Wo5.GUITools
{
	/// <summary>
	/// Provides a wrapper for Event Arguments to introduce and transport custom arguments.
	/// </summary>
	public sealed class OKInfoEventArgs :
		System.EventArgs
	{
		/// <summary>
		/// Stays null when the parameterless constructor is used, so handlers must allow for a
		/// missing value rather than assume an empty string.
		/// </summary>
		private string _ProvidedInfo;
		/// <summary>
		/// An empty constructor for the OKInfoEventArgs- Class.
		/// </summary>
		public OKInfoEventArgs() { }
		/// <summary>
		/// A data-loaded constructor for the OKInfoEventArgs- Class.
		/// </summary>
		/// <param name="ProvidedInfo">Sets the <see cref="ProvidedInfo"/>- Property.</param>
		public OKInfoEventArgs(string ProvidedInfo)
		{
			this._ProvidedInfo = ProvidedInfo;
		}
		/// <summary>
		/// An arbitrary String to transport arguments.
		/// </summary>
		public string ProvidedInfo
		{
			get
			{
				return _ProvidedInfo;
			}
			// The setter is public, so any handler receiving the same instance can overwrite the
			// info seen by later handlers.
			set
			{
				_ProvidedInfo = value;
			}
		}
	}
}
