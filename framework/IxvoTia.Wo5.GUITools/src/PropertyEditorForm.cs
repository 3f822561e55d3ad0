/*
 * Edits an object passed to the constructor in a PropertyGrid, offering OK, Cancel, Apply, Load
 * and Save as menu commands whose Execute events reach the handlers here. Load and Save show only
 * when the object implements IOwnedDataSerializable: Save writes its serialized owned data to a
 * chosen file, and Load reads a file back into the same object, then refreshes the grid. Apply
 * shows only while ApplyChanges has subscribers.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using SimmoTech.Utils.Serialization;
using System.IO;

namespace IxvoTia.Wo5.GUITools
{
	public sealed class PropertyEditorForm : System.Windows.Forms.Form
	{
		private System.ComponentModel.IContainer components;

		/// <summary>
		/// Designer-only constructor; the public constructor chains here so the controls exist
		/// before the grid is used.
		/// </summary>
		private PropertyEditorForm()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		/// <summary>
		/// The grid must hold the object before UpdateCommands runs, because the Load/Save
		/// visibility is read from it.
		/// </summary>
		public PropertyEditorForm(Object SelectedObject):this()
		{
			propertyGrid1.SelectedObject = SelectedObject;
			UpdateCommands();
		}

		/// <summary>
		/// Load deserializes into the shown object in place, so callers get back the instance they
		/// passed in.
		/// </summary>
		public Object SelectedObject
		{
			get {return propertyGrid1.SelectedObject;}
		}

		/// <summary>
		/// Runs only from the constructor, so Load/Save visibility is fixed from then on; Apply
		/// visibility is kept current by the event accessors.
		/// </summary>
		private void UpdateCommands()
		{
			UpdateApplyCommand();
			// Show menu-entries for loading/saving only, when Object can serialize itself.
			CmdLoad.Visible = CmdSave.Visible = propertyGrid1.SelectedObject is IOwnedDataSerializable;
		}

		private void CmdSave_Execute(object sender, EventArgs e)
		{
			IOwnedDataSerializable obj = propertyGrid1.SelectedObject as IOwnedDataSerializable;
			if (obj == null)
				return;
			using (SerializationWriter w = new SerializationWriter())
			{
				obj.SerializeOwnedData(w, null);
				// The data is captured before the dialog opens, so a cancelled dialog discards it
				// and writes nothing.
				byte[] Arr = w.ToArray();
				using (System.Windows.Forms.SaveFileDialog ofd = new SaveFileDialog())
				{
					// OK and Yes both count as confirmation; any other result leaves the disk
					// untouched.
					switch (ofd.ShowDialog())
					{
						case DialogResult.OK:
						case DialogResult.Yes:
							File.WriteAllBytes(ofd.FileName, Arr);
							break;
					}
				}
			}
		}

		private void CmdLoad_Execute(object sender, EventArgs e)
		{
			IOwnedDataSerializable obj = propertyGrid1.SelectedObject as IOwnedDataSerializable;
			if (obj == null)
				return;
			byte[] ByteArr = null;
			using (OpenFileDialog ofd = new OpenFileDialog())
			{
				// As in Save, only OK or Yes reads the file; any other result leaves ByteArr null.
				switch(ofd.ShowDialog())
				{
					case DialogResult.OK:
					case DialogResult.Yes:
						ByteArr = File.ReadAllBytes(ofd.FileName);
						break;
				}
			}
			// Null means the dialog was cancelled, so the object keeps its current state.
			if (ByteArr!= null)
			using (SerializationReader r = new SerializationReader(ByteArr))
			{
				obj.DeserializeOwnedData(r, null);
				// The grid does not see changes made by deserialization until it re-reads the
				// values.
				propertyGrid1.Refresh();
			}
		}

		#region <-- Apply -->
		private void CmdApply_Execute(object sender, EventArgs e)
		{
			// With no subscribers the backing field is null, and invoking it would throw.
			if (_ApplyChanges!=null)
				_ApplyChanges(this, EventArgs.Empty);
		}

		/// <summary>
		/// The Apply command is visible exactly while at least one handler is attached.
		/// </summary>
		public event System.EventHandler ApplyChanges
		{
			add {_ApplyChanges += value; UpdateApplyCommand();}
			remove {_ApplyChanges -= value;UpdateApplyCommand();}
		}
		/// <summary>
		/// Changed only through the custom accessors, which keeps CmdApply visibility in step with
		/// it.
		/// </summary>
		event System.EventHandler _ApplyChanges;

		private void UpdateApplyCommand()
		{
			// Example: adding one handler shows Apply; removing that same handler leaves null and
			// hides it again.
			this.CmdApply.Visible = (_ApplyChanges!=null);
		}
		#endregion

		#region OK/Cancel
		private void CmdOK_Execute(object sender, EventArgs e)
		{
			DialogResult = DialogResult.OK;
			Close();
		}

		private void CmdCancel_Execute(object sender, EventArgs e)
		{
			DialogResult = DialogResult.Cancel;
			Close();
		}

		#endregion

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}


		private PropertyGrid propertyGrid1;
		private ToolStripContainer toolStripContainer1;
		private OKTabStrip okTabStrip1;
		private OKToolStripMenuItem okMenuItemDatei;
		private OKToolStripMenuItem okMenuItemLoad;
		private OKToolStripMenuItem okMenuItemSave;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
		private OKCommand CmdLoad;
		private OKCommand CmdSave;
		private OKToolStripMenuItem okMenuItemApply;
		private OKCommand CmdApply;
		private OKCommand CmdOK;
		private OKCommand CmdCancel;
		private OKToolStripMenuItem okToolStripMenuItem1;
		private OKToolStripMenuItem okToolStripMenuItem2;

		/// <summary>
		/// Builds a Datei menu holding Load, Save, a separator and Apply (F5), plus top-level OK
		/// (Ctrl+O) and Cancel (Ctrl+A) items, each bound to its command.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.propertyGrid1 = new System.Windows.Forms.PropertyGrid();
			this.toolStripContainer1 = new System.Windows.Forms.ToolStripContainer();
			this.okTabStrip1 = new IxvoTia.Wo5.GUITools.OKTabStrip();
			this.okMenuItemDatei = new IxvoTia.Wo5.GUITools.OKToolStripMenuItem();
			this.okMenuItemLoad = new IxvoTia.Wo5.GUITools.OKToolStripMenuItem();
			this.CmdLoad = new IxvoTia.Wo5.GUITools.OKCommand();
			this.okMenuItemSave = new IxvoTia.Wo5.GUITools.OKToolStripMenuItem();
			this.CmdSave = new IxvoTia.Wo5.GUITools.OKCommand();
			this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
			this.okMenuItemApply = new IxvoTia.Wo5.GUITools.OKToolStripMenuItem();
			this.CmdApply = new IxvoTia.Wo5.GUITools.OKCommand();
			this.CmdOK = new IxvoTia.Wo5.GUITools.OKCommand();
			this.CmdCancel = new IxvoTia.Wo5.GUITools.OKCommand();
			this.okToolStripMenuItem1 = new IxvoTia.Wo5.GUITools.OKToolStripMenuItem();
			this.okToolStripMenuItem2 = new IxvoTia.Wo5.GUITools.OKToolStripMenuItem();
			this.toolStripContainer1.ContentPanel.SuspendLayout();
			this.toolStripContainer1.TopToolStripPanel.SuspendLayout();
			this.toolStripContainer1.SuspendLayout();
			this.okTabStrip1.SuspendLayout();
			this.SuspendLayout();
			// 
			// propertyGrid1
			// 
			this.propertyGrid1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.propertyGrid1.Location = new System.Drawing.Point(0, 0);
			this.propertyGrid1.Name = "propertyGrid1";
			this.propertyGrid1.Size = new System.Drawing.Size(550, 549);
			this.propertyGrid1.TabIndex = 0;
			// 
			// toolStripContainer1
			// 
			this.toolStripContainer1.ContentPanel.AutoScroll = true;
			this.toolStripContainer1.ContentPanel.Controls.Add(this.propertyGrid1);
			this.toolStripContainer1.ContentPanel.Size = new System.Drawing.Size(550, 549);
			this.toolStripContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.toolStripContainer1.Location = new System.Drawing.Point(0, 0);
			this.toolStripContainer1.Name = "toolStripContainer1";
			this.toolStripContainer1.Size = new System.Drawing.Size(550, 574);
			this.toolStripContainer1.TabIndex = 1;
			this.toolStripContainer1.Text = "toolStripContainer1";
			// 
			// toolStripContainer1.TopToolStripPanel
			// 
			this.toolStripContainer1.TopToolStripPanel.Controls.Add(this.okTabStrip1);
			// 
			// okTabStrip1
			// 
			this.okTabStrip1.Dock = System.Windows.Forms.DockStyle.None;
			this.okTabStrip1.FlipButtons = false;
			this.okTabStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.okMenuItemDatei,
            this.okToolStripMenuItem1,
            this.okToolStripMenuItem2});
			this.okTabStrip1.Location = new System.Drawing.Point(3, 0);
			this.okTabStrip1.Name = "okTabStrip1";
			this.okTabStrip1.RenderStyle = System.Windows.Forms.ToolStripRenderMode.Custom;
			this.okTabStrip1.SelectedTab = null;
			this.okTabStrip1.Size = new System.Drawing.Size(159, 25);
			this.okTabStrip1.TabIndex = 0;
			this.okTabStrip1.UseVisualStyles = true;
			// 
			// okMenuItemDatei
			// 
			this.okMenuItemDatei.CategoryId = 0;
			this.okMenuItemDatei.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.okMenuItemLoad,
            this.okMenuItemSave,
            this.toolStripSeparator1,
            this.okMenuItemApply});
			this.okMenuItemDatei.Name = "okMenuItemDatei";
			this.okMenuItemDatei.OKCommand = null;
			this.okMenuItemDatei.ShortcutKeysStorage = System.Windows.Forms.Keys.None;
			this.okMenuItemDatei.Size = new System.Drawing.Size(44, 25);
			this.okMenuItemDatei.Text = "Datei";
			// 
			// okMenuItemLoad
			// 
			this.okMenuItemLoad.CategoryId = 0;
			this.okMenuItemLoad.Name = "okMenuItemLoad";
			this.okMenuItemLoad.OKCommand = this.CmdLoad;
			this.okMenuItemLoad.ShortcutKeyDisplayString = "";
			this.okMenuItemLoad.ShortcutKeysStorage = System.Windows.Forms.Keys.None;
			this.okMenuItemLoad.Size = new System.Drawing.Size(155, 22);
			this.okMenuItemLoad.Text = "Laden";
			// 
			// CmdLoad
			// 
			this.CmdLoad.ActiveForAutomaticMenuGeneration = true;
			this.CmdLoad.ExtraText = "";
			this.CmdLoad.ImageLarge = null;
			this.CmdLoad.ImageSmall = null;
			this.CmdLoad.ShortcutKeyDisplayString = "";
			this.CmdLoad.ShortcutKeys = System.Windows.Forms.Keys.None;
			this.CmdLoad.Text = "Laden";
			this.CmdLoad.TextLine1 = "";
			this.CmdLoad.TextLine2 = "";
			this.CmdLoad.Execute += new System.EventHandler(this.CmdLoad_Execute);
			// 
			// okMenuItemSave
			// 
			this.okMenuItemSave.CategoryId = 0;
			this.okMenuItemSave.Name = "okMenuItemSave";
			this.okMenuItemSave.OKCommand = this.CmdSave;
			this.okMenuItemSave.ShortcutKeyDisplayString = "";
			this.okMenuItemSave.ShortcutKeysStorage = System.Windows.Forms.Keys.None;
			this.okMenuItemSave.Size = new System.Drawing.Size(155, 22);
			this.okMenuItemSave.Text = "Speichern";
			// 
			// CmdSave
			// 
			this.CmdSave.ActiveForAutomaticMenuGeneration = true;
			this.CmdSave.ExtraText = "";
			this.CmdSave.ImageLarge = null;
			this.CmdSave.ImageSmall = null;
			this.CmdSave.ShortcutKeyDisplayString = "";
			this.CmdSave.ShortcutKeys = System.Windows.Forms.Keys.None;
			this.CmdSave.Text = "Speichern";
			this.CmdSave.TextLine1 = "";
			this.CmdSave.TextLine2 = "";
			this.CmdSave.Execute += new System.EventHandler(this.CmdSave_Execute);
			// 
			// toolStripSeparator1
			// 
			this.toolStripSeparator1.Name = "toolStripSeparator1";
			this.toolStripSeparator1.Size = new System.Drawing.Size(133, 6);
			// 
			// okMenuItemApply
			// 
			this.okMenuItemApply.CategoryId = 0;
			this.okMenuItemApply.Name = "okMenuItemApply";
			this.okMenuItemApply.OKCommand = this.CmdApply;
			this.okMenuItemApply.ShortcutKeyDisplayString = "F5";
			this.okMenuItemApply.ShortcutKeys = System.Windows.Forms.Keys.F5;
			this.okMenuItemApply.ShortcutKeysStorage = System.Windows.Forms.Keys.None;
			this.okMenuItemApply.Size = new System.Drawing.Size(155, 22);
			this.okMenuItemApply.Text = "Anwenden";
			// 
			// CmdApply
			// 
			this.CmdApply.ActiveForAutomaticMenuGeneration = true;
			this.CmdApply.ExtraText = "";
			this.CmdApply.ImageLarge = null;
			this.CmdApply.ImageSmall = null;
			this.CmdApply.ShortcutKeyDisplayString = "F5";
			this.CmdApply.ShortcutKeys = System.Windows.Forms.Keys.F5;
			this.CmdApply.Text = "Anwenden";
			this.CmdApply.TextLine1 = "";
			this.CmdApply.TextLine2 = "";
			this.CmdApply.Execute += new System.EventHandler(this.CmdApply_Execute);
			// 
			// CmdOK
			// 
			this.CmdOK.ActiveForAutomaticMenuGeneration = true;
			this.CmdOK.ExtraText = "";
			this.CmdOK.ImageLarge = null;
			this.CmdOK.ImageSmall = null;
			this.CmdOK.ShortcutKeyDisplayString = "Strg+O";
			this.CmdOK.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.O | System.Windows.Forms.Keys.Control)));
			this.CmdOK.Text = "OK";
			this.CmdOK.TextLine1 = "";
			this.CmdOK.TextLine2 = "";
			this.CmdOK.Execute += new System.EventHandler(this.CmdOK_Execute);
			// 
			// CmdCancel
			// 
			this.CmdCancel.ActiveForAutomaticMenuGeneration = true;
			this.CmdCancel.ExtraText = "";
			this.CmdCancel.ImageLarge = null;
			this.CmdCancel.ImageSmall = null;
			this.CmdCancel.ShortcutKeyDisplayString = "Strg+A";
			this.CmdCancel.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.A | System.Windows.Forms.Keys.Control)));
			this.CmdCancel.Text = "Abbrechen";
			this.CmdCancel.TextLine1 = "";
			this.CmdCancel.TextLine2 = "";
			this.CmdCancel.Execute += new System.EventHandler(this.CmdCancel_Execute);
			// 
			// okToolStripMenuItem1
			// 
			this.okToolStripMenuItem1.CategoryId = 0;
			this.okToolStripMenuItem1.Name = "okToolStripMenuItem1";
			this.okToolStripMenuItem1.OKCommand = this.CmdOK;
			this.okToolStripMenuItem1.ShortcutKeyDisplayString = "Strg+O";
			this.okToolStripMenuItem1.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.O | System.Windows.Forms.Keys.Control)));
			this.okToolStripMenuItem1.ShortcutKeysStorage = System.Windows.Forms.Keys.None;
			this.okToolStripMenuItem1.Size = new System.Drawing.Size(33, 25);
			this.okToolStripMenuItem1.Text = "OK";
			// 
			// okToolStripMenuItem2
			// 
			this.okToolStripMenuItem2.CategoryId = 0;
			this.okToolStripMenuItem2.Name = "okToolStripMenuItem2";
			this.okToolStripMenuItem2.OKCommand = this.CmdCancel;
			this.okToolStripMenuItem2.ShortcutKeyDisplayString = "Strg+A";
			this.okToolStripMenuItem2.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.A | System.Windows.Forms.Keys.Control)));
			this.okToolStripMenuItem2.ShortcutKeysStorage = System.Windows.Forms.Keys.None;
			this.okToolStripMenuItem2.Size = new System.Drawing.Size(71, 25);
			this.okToolStripMenuItem2.Text = "Abbrechen";
			// 
			// PropertyEditorForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.ClientSize = new System.Drawing.Size(550, 574);
			this.Controls.Add(this.toolStripContainer1);
			this.Name = "PropertyEditorForm";
			this.Text = "PropertyEditorForm";
			this.toolStripContainer1.ContentPanel.ResumeLayout(false);
			this.toolStripContainer1.TopToolStripPanel.ResumeLayout(false);
			this.toolStripContainer1.TopToolStripPanel.PerformLayout();
			this.toolStripContainer1.ResumeLayout(false);
			this.toolStripContainer1.PerformLayout();
			this.okTabStrip1.ResumeLayout(false);
			this.okTabStrip1.PerformLayout();
			this.ResumeLayout(false);
		}
	}
}
