using System;

namespace IxvoTia.Wo5.Vorgang
{
    public sealed partial class VorgangVerwaltung
    {
        private partial class BatchPrintJob
        {
            /// <summary>
            /// Liefert das Ergebnis des Druckauftrags (wartet, bis er fertig ist); gesetzt im Konstruktor.
            /// </summary>
            public Func<OfficeKit.Printing.KitPrintJobResult> GetResult { get; private set; }

            /// <summary>
            /// Nach dem Lauf: ein Auftrag hinter dem zuletzt gedruckten (Printed), der noch läuft,
            /// wird zu Ende gewartet, damit sein Thread nicht nach dem Aufräumen weiterarbeitet.
            /// Ein Fehler dabei bleibt in ex.
            /// </summary>
            public void Validate(int printed)
            {
                var result = this.aresult;
                if (Index <= printed || result == null || result.IsCompleted)
                    return;
                try
                {
                    result.EndInvoke();
                }
                catch (Exception e)
                {
                    ex = e;
                }
            }

            public void Dispose()
            {
                lock (this)
                {
                    if (_IsDisposed)
                        return;
                    _IsDisposed = true;
                    // Wartende werden freigegeben, bevor die Signale geschlossen werden.
                    var s1 = signal1; var s2 = signal2;
                    signal1 = signal2 = null;
                    if (s1 != null) { s1.Set(); s1.Close(); }
                    if (s2 != null) { s2.Set(); s2.Close(); }
                    _FollowUp = null;
                }
            }
        }

        /// <summary>
        /// Erzeugt den Druck eines Vorgangs der Stapelverarbeitung (PrintDistincs_HandlePrintItem).
        /// </summary>
        private delegate OfficeKit.Printing.KitPrintJobResult GetPluginDelegate(string creationID, System.Data.DataRow row,
            PrintDistincs_ParallelExecutionState State, int ItemIndex, bool TryQuiet,
            OfficeKit.Helpers.OperationThread.IOperationFeedback feedback, OfficeKit.Helpers.OperationThread.AbortSupport abort);
    }
}
