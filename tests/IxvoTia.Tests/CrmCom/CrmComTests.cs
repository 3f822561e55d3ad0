using System;
using System.Reflection;
using System.Threading;
using evrilix.cRM.COM;
using Xunit;
using Record = evrilix.cRM.COM.Record;

namespace IxvoTia.Tests.CrmCom
{
	public class CrmComTests
	{
		[Fact]
		public void Ohne_cRM_Programm_meldet_die_Bibliothek_die_fehlende_COM_Instanz()
		{
			foreach (EApplicationStartType start in new[] { EApplicationStartType.GetActiveInstance, EApplicationStartType.CreateAlwaysNewInstance })
			{
				ArgumentNullException fehler = Assert.Throws<ArgumentNullException>(() => new cRMApplication(start));
				Assert.StartsWith("Unable to create COM-Instance for evrilix Relationship Manager!", fehler.ParamName);
			}
		}

		[Fact]
		public void Ungueltiges_Startflag_und_Prozessnummer_null_werden_abgelehnt()
		{
			Assert.Equal("no valid startflag used!", Assert.Throws<ArgumentNullException>(() => new cRMApplication((EApplicationStartType)7)).ParamName);
			Assert.Equal("Invalid process id (> 0)", Assert.Throws<ArgumentNullException>(() => new cRMApplication(0, true)).ParamName);
		}

		[Fact]
		public void Referenzliste_haelt_Huellen_nicht_fest_und_Finalizer_gibt_zweimal_frei()
		{
			const int anzahl = 50;
			WeakReference[] huellen = new WeakReference[anzahl];
			ConstructorInfo neuerDatensatz = typeof(Record).GetConstructor(BindingFlags.NonPublic | BindingFlags.Instance, null, new[] { typeof(object) }, null);
			// In einem eigenen Thread angelegt, damit kein Stapelrest die Hüllen festhält.
			Thread anlegen = new Thread(() =>
			{
				for (int i = 0; i < anzahl; i++)
				{
					Record datensatz = (Record)neuerDatensatz.Invoke(new object[] { new object() });
					// Dispose hier und später der Destruktor: Finalizer.Dispose läuft zweimal.
					datensatz.Dispose();
					huellen[i] = new WeakReference(datensatz);
				}
			});
			anlegen.Start();
			anlegen.Join();

			// Kurze schwache Referenzen leert schon die Sammlung; auf die Finalizer des ganzen Prozesses (auch anderer,
			// parallel laufender Tests) wird nicht gewartet.
			GC.Collect();

			Assert.All(huellen, huelle => Assert.False(huelle.IsAlive));
		}
	}
}
