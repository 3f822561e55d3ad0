/*
 * Defines a custom watermark object for the evrilix report designer. The constructor registers
 * five designer properties under string keys, and the accessors read them back under the same keys
 * with an as cast. A key changed in only one place therefore makes its accessor return null. The
 * event overrides only call the base class and add no behavior of their own.
 */
using System.Drawing;
using System.Windows.Forms;

using evrilix.Reporting;
using evrilix.Reporting.DesignerExtensions;

namespace IxvoTia.Wo5.PrintManager
{
    //**************************************************************************************************************************************************
    //**************************************************************************************************************************************************
    internal class WaterMarkDesignerObject : DesignerObject
    {
        //############################################################################################################################################
        //############################################################################################################################################
        public WaterMarkDesignerObject(string objectName, string objectDescription, Icon designerIcon)
        {
            // Page breaks are allowed, and the icon is copied at 32x32 from the one passed in.
            AllowPageBreak = true;
            ObjectName = objectName;
            Description = objectDescription;
            Icon = new Icon(designerIcon, 32, 32);

            // Defaults: red color, no font, outline-only drawing on, no text and an outline
            // thickness of 10. The German display names and descriptions are what the designer
            // shows.
            DesignerProperties.Add(new ColorDesignerProperty("Color", System.Drawing.Color.Red) { DisplayName = "Farbe", Description = "Wasserzeichen-Farbe" });

            DesignerProperties.Add(new FontDesignerProperty("Font", null) { DisplayName = "Schriftart", Description = "Wasserzeichen-Schriftart" });

            DesignerProperties.Add(new BoolDesignerProperty("Outline", true) { DisplayName = "Nur Umriss", Description = "" });
            DesignerProperties.Add(new TextDesignerProperty("Text", null) { DisplayName = "Text", Description = "Wasserzeichen-Text" });

            // The key OutlinePerrcent must match the string read by the OutlinePercent accessor
            // exactly.
            DesignerProperties.Add(new NumericDesignerProperty("OutlinePerrcent", 10) { DisplayName = "Umrissdicke in %", Description = "Dicke der Umrisslinie im Verhältnis zur Schriftgröße" });
        }
        //############################################################################################################################################
        //############################################################################################################################################
        #region Accessors
        public TextDesignerProperty WatermarkText { get { return (DesignerProperties[@"Text"] as TextDesignerProperty); } }
        /// <summary>
        /// Each accessor returns null if its key is missing or holds a different property type,
        /// because of the as cast.
        /// </summary>
        public ColorDesignerProperty Color { get { return (DesignerProperties[@"Color"] as ColorDesignerProperty); } }
        public FontDesignerProperty WatermarkFont { get { return (DesignerProperties[@"Font"] as FontDesignerProperty); } }
        public BoolDesignerProperty Outline { get { return (DesignerProperties[@"Outline"] as BoolDesignerProperty); } }
        /// <summary>
        /// The value is the outline thickness as a percentage of the font size, as the property's
        /// description states.
        /// </summary>
        public NumericDesignerProperty OutlinePercent { get { return (DesignerProperties[@"OutlinePerrcent"] as NumericDesignerProperty); } }

        #endregion Accessors
        //############################################################################################################################################
        //####################                                    overrides resp. Eventhandler
        //############################################################################################################################################
        protected override void OnCreateDesignerObject(CreateDesignerObjectEventArgs e)
        {
            // Each override forwards to the base handler unchanged, keeping the default create,
            // draw, edit, height and clone behavior.
            base.OnCreateDesignerObject(e);
        }

        protected override void OnDrawDesignerObject(DrawDesignerObjectEventArgs e)
        {
            base.OnDrawDesignerObject(e);
        }

        protected override void OnEditDesignerObject(EditDesignerObjectEventArgs e)
        {
            base.OnEditDesignerObject(e);
        }

        protected override void OnGetFieldHeightInformation(GetFieldHeightInformationEventArgs e)
        {
            base.OnGetFieldHeightInformation(e);
        }

        protected override void OnPostCloneDesignerObject(PostCloneDesignerObjectEventArgs e)
        {
            base.OnPostCloneDesignerObject(e);
        }
    }
}
