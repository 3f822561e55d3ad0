/*
 * Grid access used by the import target to paste imported rows and report insert error counts.
 */
using IxvoTia.Wo5.Constants;
using IxvoTia.Wo5.GUITools;
using System.Data;

namespace IxvoTia.Wo5.Buchhaltung {
	public interface IBankauszugGridAccess {
		OKGrid BankauszugGrid { get; }
		void PasteCopiedRows(DataRow[] importRows, out int errZA, out int errSR, bool v);
		void NotifyInsertErrors(int errZA, int errSR);
	}
}
