using System;
using System.Windows.Forms;
using IxvoTia.Wo5.GUITools;

namespace IxvoTia.OfficeKit.GUIBase.BaseForms {
    /// <summary>
    /// Describes one plugin menu entry: how the target record is opened and which grid column
    /// supplies the id.
    /// </summary>
    public sealed class PluginCall {
        /// <summary>
        /// The four parts are joined with one dot after the first only; e.g. "P1", "cfg", "_", "42"
        /// gives "P1.cfg_42".
        /// </summary>
        private const string CreationIdFormat = "{0}.{1}{2}{3}";
        private string _CreationId;

        private Wo5MainWindow.CallMode _Mode;

        private OKGrid _DGV;

        private string _ColId_ColumnName;

        private int _LocalMenueIdentifier;

        /// <summary>
        /// Initializes a new instance of the <see cref="PluginCall"/> class.
        /// </summary>
        /// <param name="pluginId">The plugin id.</param>
        /// <param name="configIdPraefix">The config id praefix.</param>
        /// <param name="idDiv">The id div.</param>
        /// <param name="configIdFragment">The config id fragment.</param>
        /// <param name="mode">The mode.</param>
        /// <param name="dgv">The DGV.</param>
        public PluginCall(string pluginId, string configIdPraefix, string idDiv, string configIdFragment, Wo5MainWindow.CallMode mode, OKGrid dgv, string colId_ColumnName, int LocalMenueIdentifier) {
            // The id is built once here; a later change to the parts does not rebuild it, only
            // setting CreationId does.
            _CreationId = String.Format(CreationIdFormat,pluginId, configIdPraefix, idDiv, configIdFragment);

            _Mode = mode;

            // The grid is kept by reference, so the plugin sees the grid's current rows and
            // selection when it runs.
            _DGV = dgv;

            // Name of the column in DGV whose value identifies the record; it is stored as given
            // and not checked against the grid.
            _ColId_ColumnName = colId_ColumnName;

            _LocalMenueIdentifier = LocalMenueIdentifier;
        }

        /// <summary>
        /// Gets or sets the creation id.
        /// </summary>
        /// <value>The creation id.</value>
        public string CreationId {
            get {
                return _CreationId;
            }
            set {
                // Replaces the composed id as a whole; no format is enforced on the new value.
                _CreationId = value;
            }
        }

        public Wo5MainWindow.CallMode Mode {
            get {
                return _Mode;
            }
            set {
                _Mode = value;
            }
        }

        public OKGrid DGV {
            get {
                return _DGV;
            }
            set {
                _DGV = value;
            }
        }

        public string ColId_ColumnName {
            get {
                return _ColId_ColumnName;
            }
            set {
                _ColId_ColumnName = value;
            }
        }

        public int LocalMenueIdentifier {
            get {
                return _LocalMenueIdentifier;
            }
            set {
                _LocalMenueIdentifier = value;
            }
        }
    }
}
