/*
 * Holds the nested state of a PersonDiskret window: a mask search memento, the Fahrzeug bytes and
 * a Reifen grid memento. Serialization writes a BitVector32 header of presence flags first, then
 * only the present values in a fixed order. Deserialization reads the header and then the values
 * in that same order. GetNestedData exposes each non-null part as a lazy getter.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Windows.Forms;

using IxvoTia.OfficeKit.Krypton.Toolkit;
using static IxvoTia.OfficeKit.UserAccessRights;
using IxvoTia.Wo5.Constants;
using IxvoTia.OfficeKit.Memento;
using IxvoTia.OfficeKit.LifetimeServices;
using IxvoTia.OfficeKit.Plugin;
using IxvoTia.OfficeKit.Plugin.PluginInterfaces;
using IxvoTia.OfficeKit.Plugin.HandlingInterfaces;
using IxvoTia.OfficeKit.GUIBase.BaseForms;
using IxvoTia.Wo5.GUIBase;
using SimmoTech.Utils.Serialization;


namespace IxvoTia.Wo5.Personen
{
	public sealed partial class PersonDiskret : Wo5MaskOnlyInputWindow, IModalServicePlugin, IInvokeServiceHandling
	{

		#region public schema

		#region Nested Types

		private sealed class PersonDiskretState : NoInternalDataMemento, IOwnedDataSerializableAndRecreatable
		{
			#region Internal State

			internal Memento MaskSearchState;
			internal byte[] Fahrzeug;
			internal Memento ReifenGridState;

			#endregion

			#region Keys

			/// <summary>
			/// These are bit masks for the BitVector32 indexer, not bit positions, so each flag
			/// needs its own power of two; a fourth flag would use 8.
			/// </summary>
			private const int HasMaskSearchState = 1;
			private const int HasFahrzeug = 2;
			private const int HasReifenGridState = 4;

			#endregion

			/// <summary>
			/// Placeholder for serialization subsystem.
			/// </summary>
			public PersonDiskretState()
			{
			}

			#region implementation

			public override Type MementoOwnerType => typeof(PersonDiskret);

			private BitVector32 GetSerializationContext()
			{
				// The null-conditional comparison is false for both null and empty arrays, so an
				// empty Fahrzeug is never written and reads back as null.
				return new BitVector32
				{
					[HasMaskSearchState] = MaskSearchState != null,
					[HasFahrzeug] = Fahrzeug?.Length > 0,
					[HasReifenGridState] = ReifenGridState != null
				};
			}

			public void SerializeOwnedData(SerializationWriter writer, object context)
			{
				var helper = GetSerializationContext();
				// The header goes first so the reader knows which values follow before it reads
				// any of them.
				writer.WriteOptimized(helper);

				if (helper[HasMaskSearchState])
				{
					writer.WriteObject(MaskSearchState);
				}

				if (helper[HasFahrzeug])
				{
					writer.WriteObject(Fahrzeug);
				}

				if (helper[HasReifenGridState])
				{
					writer.WriteObject(ReifenGridState);
				}
			}

			/// <summary>
			/// Reads must follow the write order exactly, or later values are misread; a field
			/// whose flag is clear keeps its current value, which is null on a fresh instance.
			/// </summary>
			public void DeserializeOwnedData(SerializationReader reader, object context)
			{
				var helper = reader.ReadOptimizedBitVector32();

				if (helper[HasMaskSearchState])
				{
					MaskSearchState = reader.ReadObject() as Memento;
				}

				if (helper[HasFahrzeug])
				{
					Fahrzeug = reader.ReadByteArray();
				}

				if (helper[HasReifenGridState])
				{
					ReifenGridState = reader.ReadObject() as Memento;
				}
			}

			/// <summary>
			/// Unlike serialization, an empty but non-null Fahrzeug array is still yielded here.
			/// </summary>
			public override IEnumerable<NestedDataGetter> GetNestedData()
			{
				if (MaskSearchState != null)
				{
					yield return new NestedDataGetter(() => MaskSearchState);
				}

				if (Fahrzeug != null)
				{
					yield return new NestedDataGetter(() => Fahrzeug);
				}

				if (ReifenGridState != null)
				{
					yield return new NestedDataGetter(() => ReifenGridState);
				}
			}

			#endregion
		}

		#endregion

		#endregion
	}
}
