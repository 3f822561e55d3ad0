/*
 * Column for OKCurrencyCell cells that supplies the settings the cells read when parsing input.
 * Settings come first from an attached OKPersistedGlobalSettings, then from an explicitly assigned
 * container, then from the global container that SettingsManager returns. The column also stores
 * the drop-down search flag and trigger of IColumnSearchDropDownHandling, while MaxInputLength and
 * alignment live on the cell template. Clone copies the settings and search state, so cloned
 * columns parse the same way.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using System.ComponentModel.Design;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using IxvoTia.OfficeKit.Plugin;
using static IxvoTia.OfficeKit.Plugin.SettingsManager;
using IxvoTia.OfficeKit.Krypton.Toolkit;
using IxvoTia.Wo5.GUITools.Controls;

namespace IxvoTia.Wo5.GUITools {
    [ToolboxBitmap(typeof(OKCurrencyColumn), "ToolboxBitmaps.KryptonTextBox.bmp")]
	public sealed class OKCurrencyColumn : DataGridViewColumn, IColumnSearchDropDownHandling {

        /// <summary>
        /// When set, it replaces _Settings on every read of Settings.
        /// </summary>
        OKPersistedGlobalSettings _PersistedGlobalSettings;
        SettingsDictionaryContainer _Settings;

        public OKCurrencyColumn()
			: base(new OKCurrencyCell()) {

			SortMode = DataGridViewColumnSortMode.Automatic;
            // Right alignment on the template style is copied into each new cell.
            TextBoxCellTemplate.Style.Alignment = DataGridViewContentAlignment.MiddleRight;
		}
        public OKCurrencyColumn(SettingsDictionaryContainer Settings)
            : this() {
                // This container is used until a PersistedGlobalSettings is assigned, which then
                // takes precedence.
                this._Settings = Settings;
        }
        public OKCurrencyColumn(OKPersistedGlobalSettings PersistedGlobalSettings) 
            : this() {
            this._PersistedGlobalSettings = PersistedGlobalSettings;
        }

        [Category("KIT.Behavior")]
        [DefaultValue(null)]
        [Description("If set, the PersistedSettings are used for Formatting")]
        public OKPersistedGlobalSettings PersistedGlobalSettings {
            get { return _PersistedGlobalSettings; }
            set { _PersistedGlobalSettings = value; }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public SettingsDictionaryContainer Settings {
            // Each read replaces _Settings with the persisted settings' container, so the property
            // follows that object. Without persisted settings, the first read caches the global
            // container and keeps returning it until Settings is assigned.
            get {
                if (_PersistedGlobalSettings != null) {
                    _Settings = _PersistedGlobalSettings.Settings;
                }
                if (_Settings == null ) {
                    _Settings = SettingsManager.GetSettings(false);
                }
                return _Settings;
            }
            set {
                _Settings = value;
            }
        }

		public override string ToString() {
			StringBuilder builder = new StringBuilder(0x40);
			builder.Append("KryptonDataGridViewTextBoxColumn { Name=");
			builder.Append(this.Name);
			builder.Append(", Index=");
			builder.Append(this.Index.ToString(System.Globalization.CultureInfo.CurrentCulture));
			builder.Append(" }");
			return builder.ToString();
		}

		[Category("Behavior"), DefaultValue(typeof(int), "32767")]
        public int MaxInputLength {
            get {
                if (TextBoxCellTemplate == null) {
                    throw new InvalidOperationException("KryptonDataGridViewTextBoxColumn cell template required");
                }
                return TextBoxCellTemplate.MaxInputLength; 
            }
            set {
                // An equal value does nothing. Otherwise the template and each existing row's cell
                // are updated through SharedRow, and cells of other types are skipped.
                if (MaxInputLength != value) {
                    TextBoxCellTemplate.MaxInputLength = value;
                    if (DataGridView != null) {
                        DataGridViewRowCollection rows = DataGridView.Rows;
                        int num = rows.Count;
                        for (int i = 0; i < num; i++) {
                        	DataGridViewTextBoxCell cell = rows.SharedRow(i).Cells[Index] as DataGridViewTextBoxCell;
                            if (cell != null) {
                                cell.MaxInputLength = value;
                            }
                        }
                    }
                }
            }
        }

        [DefaultValue(typeof(DataGridViewColumnSortMode), "Automatic")]
        public new DataGridViewColumnSortMode SortMode { 
            get {
                return base.SortMode;
			}
            set {
                base.SortMode = value;
            }
        }

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override DataGridViewCell CellTemplate {
            get {
                return base.CellTemplate;
            }
            set {
                // Only an OKCurrencyCell or null is accepted, which keeps the cast in
                // TextBoxCellTemplate valid.
                if (value != null && !(value is OKCurrencyCell)) {
                    throw new InvalidCastException("Can only assign a object of type OKCurrencyCell");
                }
                base.CellTemplate = value;
            }
        }

		private OKCurrencyCell TextBoxCellTemplate {
			get {
                return (OKCurrencyCell)this.CellTemplate;
			}
		}

        #region IColumnSearchDropDownHandling Member

        /// <summary>
        /// Backing field of the search flag, which Clone also copies.
        /// </summary>
        Boolean isDropDownSearch;
        public bool IsDropDownSearch {
            get {
                return isDropDownSearch;
            }
            set {
                isDropDownSearch = value;
            }
        }

        IColumnSearchTrigger _SearchTrigger;
        public IColumnSearchTrigger SearchTrigger {
            get {
                return _SearchTrigger;
            }
            set {
                _SearchTrigger = value;
            }
        }
        #endregion
        /// <summary>
        /// Copies references, so the clone shares the same settings objects and search trigger as
        /// this column.
        /// </summary>
        public override object Clone() {
            object  target = base.Clone();

            if (target is OKCurrencyColumn) {
                OKCurrencyColumn col = (OKCurrencyColumn)target;
                col._PersistedGlobalSettings = _PersistedGlobalSettings;
                col._Settings = _Settings;
                col.isDropDownSearch = isDropDownSearch;
                col._SearchTrigger = _SearchTrigger;
            }

            return target;
        }
	}
}
