/*
 * Holds the data the new-client wizard stages collect and read, from names and directories to the
 * chosen client license, the main license and the server.
 */
using System;
using System.IO;
using System.Windows.Forms;
using IxvoTia.OfficeKit.Framework.Shared.Wizard;
using IxvoTia.OfficeKit.Helpers;
using IxvoTia.OfficeKit.Logon;
using IxvoTia.OfficeKit.DataBase.Maintenance;
using IxvoTia.Wo5.Constants;

namespace IxvoTia.WinOfficePro5.DataBase.Wizards.MandantNeu
{
    public class MandantNeuWizardSession : WizardSessionData, IMandantNeuWizardResult
    {
        #region Definition
        public string MandantenName { get; set; }
        public string AnzeigeName { get; set; }

        public string MandantVerzeichnis { get; set; }
        public string UserVerzeichnis { get; set; }

        public UebernameTyp UebernameTyp { get; set; }
        public string UebernahmeQuelle { get; set; }

        public string UeberameArchivKey { get; set; }

        //PostLizenzCheck
        public string MandantLizenzName { get; set; }
        /// <summary>
        /// Written by the license stage together with MandantLizenzName; both are set to null when
        /// its list is disabled.
        /// </summary>
        public Guid? MandantLizenzGUID { get; set; }

        //Wird als InitParam übergeben
        public MainLicense MainLicense { get; set; }

        internal string MandantenName_AsUsed { get; set; }
        public OnlineLicenseCheckResult LicenseContext { get; set; }
        public string Server2Use { get; set; }

        /// <summary>
        /// True when the wizard was given a non-whitespace server name, even if that server failed
        /// validation.
        /// </summary>
        public bool ServerInitiallySet { get; set; }


        /// <summary>
        /// Recomputed on every read as the application data path for the database section plus the
        /// subfolder OF_GlobalShare; UserDbVerzeichnis is the same path without the subfolder.
        /// </summary>
        public string CommonShare => Path.Combine(OfficeKitHelpers.GetApplicationDataPath(section: Wo5Consts.PrgSectionDB), "OF_GlobalShare");

        #endregion

        #region IMandantNeuWizardResult Members


        public string UserDbVerzeichnis => OfficeKitHelpers.GetApplicationDataPath(section: Wo5Consts.PrgSectionDB);

        public bool IsCustomVerzeichnis;
        public string ImportIniPath { get; set; }
        public string MainLicenseBlob { get; set; }

        #endregion

        /// <summary>
        /// Chains to the copying constructor with null, so only the base constructor does any work.
        /// </summary>
        public MandantNeuWizardSession() : this(null) { }


        public MandantNeuWizardSession(MandantNeuWizardSession InitData) : base(InitData)
        {
            if (InitData != null)
                throw new NotImplementedException("TODO: Copy InitData to Instance...");
        }
    }
}
