using System;
using System.Reflection;
using System.Runtime.Serialization;
using System.Threading;
using IxvoTia.OfficeKit.DataBase;
using Xunit;

namespace IxvoTia.Tests.Framework
{
	/// <summary>
	/// Der Refresh-Dienst einer Liste oder Maske (003 DataBaseManager.RefreshService). Schließt der Benutzer die Liste, speichert sie
	/// ihre Filter; jede Speicherung stellt einen Hintergrund-Refresh ihres Dienstes in den Thread-Pool, und die Liste gibt den Dienst
	/// frei (sein Ereignis geschlossen, dann null), während diese Refreshes noch warten. Im Programm beendet eine Ausnahme dort den
	/// Prozess; der Testlauf (legacyUnhandledExceptionPolicy) überlebt sie, ohne sie zu melden. Darum hier der Refresh selbst auf
	/// einem Dienst im Zustand nach seiner Freigabe.
	/// </summary>
	public class RefreshDienstTests
	{
		private const BindingFlags Intern = BindingFlags.Instance | BindingFlags.NonPublic;

		/// <summary>Ein Dienst, wie ihn seine Freigabe hinterlässt: freigegeben, sein Ereignis geschlossen (oder schon null).</summary>
		private static object Freigegeben(bool ereignisNull)
		{
			Type typ = typeof(DataBaseManager).GetNestedType("RefreshService", BindingFlags.NonPublic);
			object dienst = FormatterServices.GetUninitializedObject(typ);
			typ.GetField("RefreshSyncRoot", Intern).SetValue(dienst, new object());
			typ.GetField("HandleRowsForRefreshImpSyncRoot", Intern).SetValue(dienst, new object());
			var ereignis = new ManualResetEvent(true);
			ereignis.Close();
			typ.GetField("RefreshSyncEvent", Intern).SetValue(dienst, ereignisNull ? null : ereignis);
			typ.GetField("disposed", Intern).SetValue(dienst, true);
			return dienst;
		}

		/// <summary>Ein Hintergrund-Refresh, der erst nach der Freigabe seines Dienstes läuft (die Liste ist zu), endet still.</summary>
		[Theory]
		[InlineData(false)]
		[InlineData(true)]
		public void Refresh_nach_der_Freigabe_des_Dienstes_endet_still(bool ereignisNull)
		{
			object dienst = Freigegeben(ereignisNull);
			MethodInfo refresh = dienst.GetType().GetMethod("HandleRowsForRefreshImp", Intern);
			Action nichts = () => { };
			Assert.Equal(false, refresh.Invoke(dienst, new object[] { null, null, true, true, nichts }));
		}
	}
}
