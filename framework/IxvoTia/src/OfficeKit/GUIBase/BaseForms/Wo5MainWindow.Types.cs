/*
 * Nested helper types for Wo5MainWindow: a private rectangle given by two corner points, with
 * value equality and an all-zero check; a box that converts implicitly to and from a DataRow
 * array; and the enums and delegate signatures the window uses to name print and send actions,
 * form call types and plugin call modes. CallMode is the type that PluginCall stores in its Mode
 * property.
 */
using System;
using System.Drawing.Printing;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using IxvoTia.Wo5.GUITools;

namespace IxvoTia.OfficeKit.GUIBase.BaseForms {
    public partial class Wo5MainWindow : Wo5BasisWindow {
        #region Class Rectangle
        /// <summary>
        /// This nested class hides System.Drawing.Rectangle inside Wo5MainWindow, so an unqualified
        /// Rectangle here means this two-point type.
        /// </summary>
        private class Rectangle {
            private Point a; /* left top point */
            private Point b; /* right bottom point */

            /// <summary>
            /// Both corners start at the origin, so a rectangle built this way reports IsMinimnized
            /// as true until Values sets other coordinates.
            /// </summary>
            public Rectangle() {
                a = new Point();
                b = new Point();
            }

            public Rectangle(int upLeftX, int upLeftY, int downRightX, int downRightY) {
                a = new Point(upLeftX, upLeftY);
                b = new Point(downRightX, downRightY);
            }

            /// <summary>
            /// Set values for rectangle.
            /// </summary>
            /// <param name="upLeftX">upper left hand X point.</param>
            /// <param name="upLeftY">upper left hand Y point.</param>
            /// <param name="downRightX">lower right hand X point.</param>
            /// <param name="downRightY">lower right hand Y point.</param>
            public void Values(int upLeftX, int upLeftY, int downRightX, int downRightY) {
                // The corners are Point structs held in fields, so setting X and Y changes the
                // stored corners in place and needs no reassignment.
                a.X = upLeftX;
                a.Y = upLeftY;
                b.X = downRightX;
                b.Y = downRightY;
            }

            /// <summary>
            /// Check state of rectangle = minimized (i.e. equal to zero)
            /// </summary>
            /// <returns>Returns true if all points are zero</returns>
            public bool IsMinimnized() {
                // The result is true only when all four coordinates are zero, so corners (0,0) and
                // (5,0) give false.
                if (a.X == 0 && a.Y == 0 && b.X == 0 && b.Y == 0) {
                    return true;
                }
                else {
                    return false;
                }
            }

            public override bool Equals(object obj) {
                // Check for null values and compare run-time types.
                if (obj == null || GetType() != obj.GetType())
                    return false;

                // The run-time type check above makes the cast succeed; the two rectangles are
                // equal only when both corner pairs match by value.
                Rectangle p = (Rectangle)obj;
                return a.Equals(p.a) && b.Equals(p.b);
            }

            public override int GetHashCode() {
                // Equal rectangles give equal hashes. Any rectangle whose two corners are the same
                // point gives 0, as the empty rectangle does.
                return a.GetHashCode() ^ b.GetHashCode();
            }
        }
        #endregion

        #region Class RowArrayBox
        /// <summary>
        /// The box wraps the array in an object, and the two implicit conversions let code hand a
        /// DataRow array in or take one out without a cast.
        /// </summary>
        protected class RowArrayBox {
            public DataRow[] Rows;

            public static implicit operator RowArrayBox(DataRow[] Rows) {
                // Converting a null array gives a box whose Rows is null, not a null box.
                return new RowArrayBox() { Rows = Rows };
            }

            public static implicit operator DataRow[](RowArrayBox Box) {
                // Converting a null box throws NullReferenceException, because Rows is read from
                // it.
                return Box.Rows;
            }
        }
        #endregion

        #region Eventhandler

        /* *************************************************************************
         * Kontrollvariablen
         * *************************************************************************/

        public enum CallType_PrintSend {
            /// <summary>
            /// Numbering starts at 1, so the default value 0 matches no member. Each later member
            /// counts up by one: Print_Main_ListAsPDF is 2 and Print_Detail_List is 4.
            /// </summary>
            Print_Main_List = 1,
            Print_Main_ListAsPDF,
            Print_Main_ListAsEXCEL,
            Print_Detail_List,
            Print_Detail_ListAsPDF,
            Print_Detail_ListAsEXCEL,
            Print_Main_Distinct,
            Print_Main_DistinctAsPDF,
            Print_Main_DistinctAsEXCEL,
            Print_Detail_Distinct,
            Print_Detail_DistinctAsPDF,
            Print_Detail_DistinctAsEXCEL,
            Send_Main_DistinctAsEMail,
            Send_Detail_DistinctAsEMail,
            Send_Main_DistinctAsFax,
            Send_Detail_DistinctAsFax,
            // Die Drucktypen einer Maske heißen <Fenster>_<Art> (CreatePrintContextMenuItems).
            FreieBerechnungslisteDiskret_PrintInit,
            FreieBerechnungslisteDiskret_ExportToPDF,
            FreieBerechnungslisteDiskret_SendAsEMail,
            KorrespondenzDiskret_PrintDocument, KorrespondenzDiskret_ExportPDF, KorrespondenzDiskret_ExportEXCEL,
            KorrespondenzDiskret_PrintSendFax, KorrespondenzDiskret_PrintSendEMail,
            KorrespondenzVorlage_Printer, KorrespondenzVorlage_PDF,
            // Ausgaben eines Vorgangs (019 VorgangVerwaltung): Drucker, Datei, E-Mail, je auch mit Druck und Anschreiben.
            ToFragment, ToFragment_AndPrint, ToFragment_AndPrint_WithAnkPage,
            ToFile, ToFile_AndPrint, ToFile_AndPrint_WithAnkPage,
            ToEMail, ToEMail_AndPrint, ToEMail_AndPrint_WithAnkPage,
            Print, PrintAsPDF, PrintAsEXCEL, SendAsEMail, SendAsEMail_WithAnkPage
        }

        protected enum CallType {
            /// <summary>
            /// NewAsCopy is 2 and Edit is 3. A zero value matches no member here either.
            /// </summary>
            NewWithSettings = 1,
            NewAsCopy,
            Edit
        }

        /* *************************************************************************
         * Plugins
         * *************************************************************************/
        public enum CallMode {
            /// <summary>
            /// None takes 0, so it is the value of a CallMode field that was never set.
            /// </summary>
            None,
            Flag_ResultingId,
            EmptyNew_NoResult,
            EmptyNew_ResultingId,
            TemplateNew_NoResult,
            TemplateNew_ResultingId,
            FromExistingNew_NoResult,
            FromExistingNew_ResultingId,
            Edit_NoResult,
            Remoting_NoResult
        }

        /// <summary>
        /// These delegates share the event handler signature of a sender and EventArgs.
        /// </summary>
        public delegate void InitEditIdPDelegate(object sender, EventArgs e);

        public delegate void InitFromItselfIdPDelegate(object sender, EventArgs e);

        public delegate void InitNewIdPDelegate(object sender, EventArgs e);

        public delegate void InitSettingsIdPDelegate(object sender, EventArgs e);
        #endregion
    }
}
