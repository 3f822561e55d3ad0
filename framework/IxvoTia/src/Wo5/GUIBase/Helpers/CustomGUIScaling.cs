using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace IxvoTia.Wo5.GUIBase.Helpers
{
    /// <summary>
    /// Komponente für Formulare und Steuerelemente, die bei einer bestimmten Bildschirmauflösung
    /// (CustomDpiX/CustomDpiY) gestaltet wurden: sobald das Fenster seines Besitzers erzeugt ist,
    /// wird der Besitzer einmal im Verhältnis der tatsächlichen zur gestalteten Auflösung skaliert.
    /// Ohne gesetzte Auflösung bleibt alles, wie es ist. Zwischen BeginInit und EndInit (Designer)
    /// wird nicht skaliert, damit erst alle Eigenschaften gesetzt sind.
    /// </summary>
    [ToolboxItemFilter("System.Windows.Forms")]
    public class CustomGUIScaling : Component, ISupportInitialize
    {
        private Control _Owner;
        private bool _Scaled;
        private bool _Initializing;

        public CustomGUIScaling()
        {
        }

        public CustomGUIScaling(IContainer container)
            : this()
        {
            container?.Add(this);
        }

        [DefaultValue(null)]
        public float? CustomDpiX { get; set; }

        [DefaultValue(null)]
        public float? CustomDpiY { get; set; }

        [DefaultValue(null)]
        public Control Owner
        {
            get { return _Owner; }
            set
            {
                if (_Owner == value)
                    return;
                if (_Owner != null)
                    _Owner.HandleCreated -= Owner_HandleCreated;
                _Owner = value;
                _Scaled = false;
                if (_Owner != null)
                {
                    if (_Owner.IsHandleCreated)
                        ApplyScaling();
                    else
                        _Owner.HandleCreated += Owner_HandleCreated;
                }
            }
        }

        private void Owner_HandleCreated(object sender, EventArgs e)
        {
            ApplyScaling();
        }

        /// <summary>
        /// Faktor tatsächliche durch gestaltete Auflösung, z.B. gestaltet bei 192 dpi und
        /// angezeigt bei 96 dpi gibt 0,5.
        /// </summary>
        private void ApplyScaling()
        {
            if (_Initializing || _Scaled || _Owner == null || DesignMode || !(CustomDpiX.HasValue || CustomDpiY.HasValue))
                return;
            _Scaled = true;
            float dpiX, dpiY;
            using (var g = _Owner.CreateGraphics())
            {
                dpiX = g.DpiX;
                dpiY = g.DpiY;
            }
            var factor = new SizeF(
                CustomDpiX.HasValue && CustomDpiX.Value > 0 ? dpiX / CustomDpiX.Value : 1f,
                CustomDpiY.HasValue && CustomDpiY.Value > 0 ? dpiY / CustomDpiY.Value : 1f);
            if (factor.Width != 1f || factor.Height != 1f)
                _Owner.Scale(factor);
        }

        public void BeginInit()
        {
            _Initializing = true;
        }

        public void EndInit()
        {
            _Initializing = false;
            if (_Owner != null && _Owner.IsHandleCreated)
                ApplyScaling();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && _Owner != null)
                _Owner.HandleCreated -= Owner_HandleCreated;
            base.Dispose(disposing);
        }
    }
}
