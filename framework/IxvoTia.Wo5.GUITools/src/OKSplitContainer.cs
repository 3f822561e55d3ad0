#region Using Directives
using System;
using System.Collections.Generic;
using System.ComponentModel;
using IxvoTia.OfficeKit.Krypton.Toolkit;
using IxvoTia.OfficeKit.Memento;
using SimmoTech.Utils.Serialization;
using System.Collections.Specialized;
using System.IO;
using System.Windows.Forms;
#endregion

namespace IxvoTia.Wo5.GUITools
{
	/// <summary>
	/// Krypton Splitcontainer with Memento and Context Menu support.
	/// </summary>
	public sealed class OKSplitContainer : KryptonSplitContainer, IMementoOwner
	{
		#region Static Constructor

		static OKSplitContainer()
		{
			RegisterWithAssemblyInfo.Register();
		}
		#endregion

		#region Fields (3)

		private List<KitContextMenuProviderBase.MenuAccess> ContextMenus = new List<KitContextMenuProviderBase.MenuAccess>();

		private KryptonContextMenuItems ConfigMenu = new KryptonContextMenuItems();

		private IContainer components;

		#endregion Fields


		#region Constructors (1)

		/// <summary>
		/// Standard-Constructor.
		/// </summary>
		public OKSplitContainer()
		{
			InitializeComponent();
			CreateConfigContextMenu();
		}

		#endregion Constructors


		#region Contextmenu

		/// <summary>
		/// Erstellt das Context-Menu.
		/// </summary>
		private void CreateConfigContextMenu()
		{
			ContextMenuCreationHelper ConMenu = new ContextMenuCreationHelper();

			ConfigMenu.Items.Add(new KryptonContextMenuHeading("Splitter Panel Einstellungen"));

			ConfigMenu.Items.Add(ConMenu.CreateItem("Split Panel Config", null, SplitPanelConfig));
		}


		/// <summary>
		/// Registriert den Splitter im KitContextMenu.
		/// </summary>
		/// <param name="ContextMenuAccess"></param>
		public void RegisterInContextMenu(KitContextMenuProviderBase.MenuAccess ContextMenuAccess)
		{
			// Each registered MenuAccess is tracked so it can be detached again; registering the
			// same access twice subscribes the handler twice.
			ContextMenuAccess.ContextMenuTriggered += OKSplitContainer_ContextMenuTriggered;
			ContextMenus.Add(ContextMenuAccess);
		}


		/// <summary>
		/// Deregistriert den Splitter aus dem KitContextMenu.
		/// </summary>
		/// <param name="ContextMenuAccess"></param>
		public void UnregisterFromContextMenu(KitContextMenuProviderBase.MenuAccess ContextMenuAccess)
		{
			ContextMenuAccess.ContextMenuTriggered -= OKSplitContainer_ContextMenuTriggered;
			ContextMenus.Remove(ContextMenuAccess);
		}


		/// <summary>
		/// Wenn das KitContextMenu angezeigt wurde.
		/// </summary>
		private void OKSplitContainer_ContextMenuTriggered(object sender, System.EventArgs e)
		{
			KitContextMenuProviderBase.MenuAccess MA = (KitContextMenuProviderBase.MenuAccess)sender;
			System.EventHandler Unregister = null;

			// The config part is added every time the menu opens and removed when it closes, so it
			// appears only while that menu is shown.
			int PartID = MA.RegisterMenuPart(ConfigMenu);

			// The handler removes itself first so repeated close notifications do not remove the
			// part twice; it captures PartID from this opening only.
			Unregister = (s, args) =>
			{
				MA.ContextMenuClosed -= Unregister;
				MA.RemoveMenuPart(PartID);
			};

			MA.ContextMenuClosed += Unregister;
		}


		/// <summary>
		/// Startet das Dialog für die Config.
		/// </summary>
		private void SplitPanelConfig(object sender, System.EventArgs e)
		{
			SplitContainerState PS = GetState() as SplitContainerState;

			using (PropertyEditorForm PEF = new PropertyEditorForm(PS))
			{
				// The state is applied after the dialog closes whatever the dialog result, so
				// edits made before cancelling still take effect.
				PEF.ShowDialog();
				SetState(PS);
			}
		}
		#endregion


		#region IMemento


		/// <summary>
		/// Splitter state.
		/// </summary>
		private sealed class SplitContainerState : NeitherNestedNorInternalDataMemento, IOwnedDataSerializableAndRecreatable, ISerializationDataNesting
		{
			#region Fields (3)

			private const int HasSplitterPosition = 1;

			private const int HasFloatSplitterPosition = 2;

			/// <summary>
			/// -1 means no position stored; SetState then leaves SplitterDistance untouched.
			/// </summary>
			private float _SplitterPosition = -1;

			#endregion Fields


			#region Constructors (2)

			public SplitContainerState()
			{
			}


			public SplitContainerState(float SplitterPosition)
			{
				this.SplitterPosition = SplitterPosition;
			}

			#endregion Constructors


			#region Properties (2)

			public override Type MementoOwnerType
			{
				get
				{
					return typeof(OKSplitContainer);
				}
			}


			public float SplitterPosition
			{
				get
				{
					return _SplitterPosition;
				}
				set
				{
					_SplitterPosition = value;
				}
			}

			#endregion Properties


			#region Methods (3)

			/// <summary>
			/// Bit masks 1 and 2 are used as BitVector32 indexers, so each constant selects its own
			/// bit.
			/// </summary>
			private BitVector32 GetSerializationContext()
			{
				BitVector32 bv32 = new BitVector32();

				bv32[HasSplitterPosition] = (SplitterPosition >= 0);
				// True when the value has a fraction, e.g. 37.5 is written as a float, 40 as an
				// optimized int.
				bv32[HasFloatSplitterPosition] = (SplitterPosition != (int)SplitterPosition);

				return (bv32);
			}


			/// <summary>
			/// The flag word is written first and decides which fields follow; DeserializeOwnedData
			/// must read in the same order.
			/// </summary>
			public void SerializeOwnedData(SerializationWriter writer, object context)
			{
				// Create the firewall
				BitVector32 bv32 = GetSerializationContext();

				// Write the firewall
				writer.WriteOptimized(bv32);

				if (bv32[HasSplitterPosition])
				{
					if (bv32[HasFloatSplitterPosition])
						writer.Write(SplitterPosition);
					else
						writer.WriteOptimized((int)SplitterPosition);
				}
			}


			public void DeserializeOwnedData(SerializationReader reader, object context)
			{
				// Breach the firewall
				BitVector32 bv32 = reader.ReadOptimizedBitVector32();

				// Read based on the contents of the firewall
				if (bv32[HasSplitterPosition])
				{
					// A negative stored position writes no value, so reading leaves the default
					// -1.
					if (bv32[HasFloatSplitterPosition])
						SplitterPosition = reader.ReadSingle();
					else
						SplitterPosition = reader.ReadOptimizedInt32();
				}
			}

			#endregion Methods
		}
		#endregion

		#region IMementoOwner


		/// <summary>
		/// Siehe Memento.Object.GetState.
		/// </summary>
		public IMemento GetState()
		{
			float pos = 0;

			// A distance of 0 stores 0 rather than a percentage or pixel value.
			if (SplitterDistance > 0)
			{
				if (FixedPanel == FixedPanel.None)
				{
					// With no fixed panel the position is a percentage of the width or height,
					// e.g. 300 of 800 pixels gives 37.5.
					if (Orientation == Orientation.Vertical) pos = (float)SplitterDistance / (float)Width * 100;
					else pos = (float)SplitterDistance / (float)Height * 100;
				}
				else pos = SplitterDistance;
			}

			return new SplitContainerState(pos);
		}


		/// <summary>
		/// Siehe Memento.Object.SetState.
		/// </summary>
		public bool SetState(IMemento State)
		{
			SplitContainerState SCS = State as SplitContainerState;
			int pos;

			if (SCS == null) return false;

			if (SCS.SplitterPosition >= 0)
			{
				if (FixedPanel == FixedPanel.None)
				{
					// Percentage is converted back against the current size, e.g. 37.5 on a 1000
					// pixel width gives 375.
					if (Orientation == Orientation.Vertical) pos = (int)Math.Round((SCS.SplitterPosition * Width) / 100);
					else pos = (int)Math.Round((SCS.SplitterPosition * Height) / 100);
				}
				else pos = (int)Math.Round(SCS.SplitterPosition);

				// SplitterDistance may throw if pos falls outside the range the container allows
				// at its current size.
				SplitterDistance = pos;
			}

			return true;
		}


		/// <summary>
		/// Siehe Memento.Object.SerializeState.
		/// </summary>
		public void SerializeState(string Path)
		{
			GetState().SerializeToDisk(Path);
		}


		/// <summary>
		/// Siehe Memento.Object.DeserializeState.
		/// </summary>
		public bool DeserializeState(string Path)
		{
			// A file that does not hold a SplitContainerState makes SetState return false.
			return SetState(Memento.Deserializer.FromDisk(Path, false));
		}

		#endregion

		#region Disposal

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}

			base.Dispose(disposing);
		}
		#endregion

		#region Generated Code

		private void InitializeComponent()
		{
			components = new Container();
		}

		#endregion
	}


	#region EventDelegate

	/// <summary>
	/// A class that provides data from the Selected Tab Changed event.
	/// </summary>
	/// <remarks>
	/// For more information see the <see href="http://msdn.microsoft.com/en-us/library/system.eventargs.aspx">EventArgs documentation</see>.
	/// </remarks>
	public class SelectedTabChangedEventArgs : EventArgs
	{
		#region Class State

		/// <summary>
		/// The <see cref="TabStripButton"/> that raised the event.
		/// </summary>
		public readonly TabStripButton SelectedTab;

		#endregion

		#region Instance Constructors

		/// <summary>
		/// Creates a new <see cref="SelectedTabChangedEventArgs"/> instance containing the specified parameters.
		/// </summary>
		/// <param name="tab">A reference to the <see cref="TabStripButton"/> that raised the event.</param>
		public SelectedTabChangedEventArgs(TabStripButton tab)
		{
			SelectedTab = tab;
		}

		#endregion
	}
	#endregion
}
