/*
 * Wraps an IWindowParameters owner and keeps one stored size, one stored bounds rectangle and one
 * stored working area, so callers can save the window geometry and restore it later. An Empty
 * value means that nothing is stored.
 */
using IxvoTia.OfficeKit.RemoteLoader;
using System.Drawing;


namespace IxvoTia.OfficeKit.GUIBase.RemotingWrappers
{
	public sealed class WindowParametersProxy : WindowParameters, IWindowParametersProxy
	{
		private Size _StoredSize = Size.Empty;
		private Rectangle _StoredBounds = Rectangle.Empty;
		private Rectangle _StoredWorkingArea = Rectangle.Empty;


        public WindowParametersProxy(IWindowParameters Owner) : base(Owner)
        {
        }
        public WindowParametersProxy(IWindowParameters Owner, bool MainWindowParameterHandling) : base(Owner, MainWindowParameterHandling)
        {
            if (MainWindowParameterHandling)
            {
                // In main-window mode the owner is also assigned to the inherited window field.
                this.window = Owner;
            }
        }
        #region Implementation of IWindowParametersProxy

        #region Size

        public void RestoreSize()
		{
			// Does nothing until StoreSize is called and after EmptySizeBuffer; a stored size of
			// 0×0 also counts as Empty and is never restored.
			if (this.StoredSize != Size.Empty)
				this.Size = this.StoredSize;
		}
		public void StoreSize()
		{
			this.StoredSize = this.Size;
		}
		public void EmptySizeBuffer()
		{
			this.StoredSize = Size.Empty;
		}
		public Size StoredSize
		{
			get { return _StoredSize; }
			set { _StoredSize = value; }
		}

		public void StoreWorkingArea()
		{
			// A snapshot only; no method here applies it back to the window.
			this.StoredWorkingArea = this.WorkingArea;
		}
		public Rectangle StoredWorkingArea
		{
			get { return _StoredWorkingArea; }
			set { _StoredWorkingArea = value; }
		}
		#endregion

		#region Position
		public void RestoreBounds()
		{
			// Rectangle.Empty is (0,0,0,0), so stored bounds of exactly that value are treated as
			// not stored.
			if (this.StoredBounds != Rectangle.Empty)
				this.Bounds = this.StoredBounds;
		}
		public void StoreBounds()
		{
			this.StoredBounds = this.Bounds;
		}		
		public void EmptyBoundsBuffer()
		{
			this.StoredBounds = Rectangle.Empty;
		}
		public Rectangle StoredBounds
		{
			get { return _StoredBounds; }
			set { _StoredBounds = value; }
		}

		#endregion

		#endregion
	}
}
