/*
 * Converts each property access of a source collection to a ConfigPropertyAccess through
 * TranslateToConfigObjects. The second constructor also patches the related events' pending parent
 * references as each property is added, and at the end checks that no reference remains
 * unresolved.
 */
using System;
using IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects;
using System.Windows.Forms;


namespace IxvoTia.OfficeKit.Business.Configuration
{
	[Serializable]
	public sealed class ConfigPropertyAccessCollection : IPropertyAccessCollection
	{
		public ConfigPropertyAccessCollection(IPropertyAccessCollection Source)
		{
			foreach (IPropertyAccess tempAccess in Source)
			{
				ConfigPropertyAccess newAccess = new ConfigPropertyAccess();
				TranslateToConfigObjects(tempAccess, newAccess);
				this.Add(newAccess);
			}
		}

		public ConfigPropertyAccessCollection(IPropertyAccessCollection Source, ConfigEventAccessCollection RelatedEvents)
		{
			foreach (IPropertyAccess tempAccess in Source)
			{
				ConfigPropertyAccess newAccess = new ConfigPropertyAccess();
				// A property the user chose to drop is neither added nor resolved, so any event
				// that points to it makes the final check throw.
				if (TranslateToConfigObjects(tempAccess, newAccess))
				{
					Add(newAccess);
					RelatedEvents.TryResolveParentPropertyAccess(tempAccess, newAccess);
				}
			}
			// Throws InvalidOperationException if any event's parent property was never
			// translated.
			RelatedEvents.TryResolveParentPropertyAccess(null, null);
		}

		/// <summary>
		/// Returns false only when a live property's type is unavailable and the answer is anything
		/// other than No. Answering No keeps the property with a null PropertyType.
		/// </summary>
		public static bool TranslateToConfigObjects(IPropertyAccess Source, ConfigPropertyAccess Destination)
		{
			Destination.Name = Source.Name;
			Destination.hasReadAccess = Source.hasReadAccess;
			Destination.hasWriteAccess = Source.hasWriteAccess;
			if (Source is IConfigPropertyAccess)
			{
				Destination.PropertyType = ((IConfigPropertyAccess)Source).PropertyType;
			}
			else
			{
				Type Type = Source.PropertyType;
				if (Type == null)
				{
					// Translation stops here until the user answers this modal dialog.
					DialogResult ShouldRemoveInvalidAccess =
						MessageBox.Show(
							string.Format("LateBinder defines invalid PropertyAccess {1}:{0}PropertyType not available!{0}{0}Do you want to remove the Property from the BL-Configs available Properties?{0}(Recommended: Yes, if the only or first invalid Property, no if the second or multiple exist...){0}{0}Please solve the problem in the Plugins Designer.", Environment.NewLine, Source.Name),
							"BusinessLogic Konfiguration",
							MessageBoxButtons.YesNo,
							MessageBoxIcon.Warning
						);
					switch (ShouldRemoveInvalidAccess)
					{
						case DialogResult.No:
							return true;
						default:
							return false;
					}
				}
				else
				{
					Destination.PropertyType = Type.AssemblyQualifiedName;
				}
			}
			return true;
		}
	}
}
