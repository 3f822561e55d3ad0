/*
 * Holds the state shared by the delete wizard's stages, which is handed back to the caller as the
 * result: the database to delete, the backup infos, the chosen backup file and the deletion type.
 * Every setter except the one for MandantInfo is internal, so only this assembly can fill those
 * values.
 */
#region Using Directives

using IxvoTia.OfficeKit.Framework.Shared.Wizard;
using IxvoTia.WinOfficePro5.DataBase.Facades;

using System;

#endregion

namespace IxvoTia.WinOfficePro5.DataBase.Wizards.MandantLoeschen
{
    /// <summary>
    /// Context of Wizard
    /// Hint: Session (-State)
    /// </summary>
    public class MandantLoeschenWizardSession
        : WizardSessionData, IMandantLoeschenWizardResult
    {
        public IBackupBeforeDeleteInfos BackupBeforeDeleteInfos { get; internal set;}

        #region CTORs
        /// <summary>
        /// Passes null, the only value the copy constructor accepts without throwing.
        /// </summary>
        public MandantLoeschenWizardSession() : this(null) { }

        public MandantLoeschenWizardSession(MandantLoeschenWizardSession InitData)
            : base(InitData)
        {
            if (InitData != null)
                throw new NotImplementedException("TODO: Copy InitData to Instance...");
        }
        #endregion

        #region Shortcut Properties
        public OFDataBaseInfo MandantInfo { get; set; }

        public string BackupFile { get; internal set; }

        public MandantLoeschenType LoeschTyp { get; internal set; }
        #endregion
    }
}
