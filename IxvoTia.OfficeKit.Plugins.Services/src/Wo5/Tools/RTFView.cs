/*
 * Shows one column of the shared source's current row as rich text, falling back to plain text
 * when the value is not accepted as RTF. The settings' column name is mapped to the attached
 * table's own column when one is found. Text is only loaded while the view is connected; otherwise
 * the box is emptied.
 */
using System;
using System.Windows.Forms;
using System.Data;
using IxvoTia.Wo5.GUITools;
using static IxvoTia.OfficeKit.Shared.DataBaseSearch;
using IxvoTia.OfficeKit.Shared;
using IxvoTia.OfficeKit.Krypton.Toolkit;

namespace IxvoTia.Wo5.Tools
{
	public partial class RTFView : ExtraControlBase
	{

		#region Declarations
		private bool Connected;		
		private OKBindingSource Source;
		private string DataMember;

		#endregion
		#region Constructor, Destructor
		private RTFView()
			: base()
		{
			InitializeComponent();
		}
		public RTFView(OKBindingSource TextSource, ExtraViewSettings Settings, PluginColorStyle PCS)
			: this()
		{		
			DataTable Table = DataTableInBindingSourceTools.GetAttachedDataTable(TextSource);			

			string ViewCol = Settings.ViewColumnName;

			if (Table != null)
			{
				// A settings name that FindColumn matches is replaced by that column's exact name;
				// with no table or no match the settings name is kept.
				DataColumn Col = IxvoTia.OfficeKit.Shared.DataColumnParser.FindColumn(ViewCol, Table);

				if (Col != null)
				{
					ViewCol = Col.ColumnName;
				}
			}

			this.DrawBorder = false;
			this.HeaderText = Settings.HeaderText;
			this.Description = Settings.Description;
			this.DataMember = ViewCol;
			this.Source = TextSource;
			
			RefreshText();
			StyleHelper.ActiveStyle(this.okPnlExtra, PCS);

			this.Source.CurrentChanged += new EventHandler(Source_CurrentChanged);
			this.Disposed += new EventHandler(RTFView_Disposed);
		}

		private void RefreshText()
		{
			if (!Connected)
			{
                // Writes only when text is present, so a box that is already empty is left as it
                // is.
                if (!string.IsNullOrEmpty(this.okRichTextBox1.Text))
                {
                    this.okRichTextBox1.Text = string.Empty;
                }
				return;
			}

			this.okRichTextBox1.SuspendLayout();
			try
			{
				this.okRichTextBox1.Clear();

				DataRowView D = this.Source.Current as DataRowView;
				if (D != null)
				{
					string Input;
					try
					{
						// A missing column throws and leaves the box cleared; DBNull or a
						// non-string value gives null and also leaves it empty.
						Input = D.Row[DataMember] as string;

					}
					catch
					{
						return;
					}

					if (Input != null)
					{
						try
						{
							// If the Rtf setter throws, the same string is shown as plain text
							// instead; both returns still pass through the finally block.
							this.okRichTextBox1.Rtf = Input;
							return;
						}
						catch
						{
							this.okRichTextBox1.Text = Input;
							return;
						}
					}
				}
			}
			finally
			{
				this.okRichTextBox1.ResumeLayout();
			}
		}

		#endregion

		#region Methods
		public override void Connect()
		{
			if (!Connected)
			{
				Connected = true;
				RefreshText();
			}
		}
		public override void DisConnect()
		{
			if (Connected)
			{
				Connected = false;
				RefreshText();
			}
		}
		void Source_CurrentChanged(object sender, EventArgs e)
		{			
			RefreshText();
		}
		private void RTFView_Disposed(object sender, EventArgs e)
		{
			if (this.Source != null)
			{
				this.Source.CurrentChanged -= new EventHandler(Source_CurrentChanged);
			}
		}
		#endregion

	}
}
