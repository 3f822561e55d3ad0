/*
 * Holds the read-only outcome of the Mandant deletion wizard: the target database info, a backup
 * file name and the chosen MandantLoeschenType.
 */
using System;

using IxvoTia.WinOfficePro5.DataBase.Facades;

namespace IxvoTia.WinOfficePro5.DataBase.Wizards.MandantLoeschen
{
    public interface IMandantLoeschenWizardResult
    {
        OFDataBaseInfo MandantInfo { get; }
        String BackupFile { get; }

        MandantLoeschenType LoeschTyp { get; }
    }
}
