/*
 * Error records that name the wizard and the stage handler reporting the error. Each generic level
 * fills one Type from a type argument and passes it down to the base. Because the lower
 * constructors are protected, only ErrorInformation<WizardType, ReportingStageHandlerType> and
 * DbFileErrorInformation can be created directly. DbFileErrorInformation adds the server,
 * database, file list and share.
 */
using IxvoTia.OfficeKit.Framework.Shared.Wizard;
using System;

namespace IxvoTia.WinOfficePro5.DataBase.Wizards
{
	public class ErrorInformation
	{
		protected ErrorInformation(Type WizardType, Type ReportingStageHandlerType, string Message)
		{
			this.WizardType = WizardType;
			this.ReportingStageHandlerType = ReportingStageHandlerType;
			this.Message = Message;
		}

		public Type WizardType { get; private set; }
		public Type ReportingStageHandlerType { get; private set; }
		public string Message { get; private set; }
	}

	public class ErrorInformation<WizardType> : ErrorInformation
		where WizardType: Wizard
	{
		protected ErrorInformation(Type ReportingStageHandlerType, string Message)
			: base(typeof(WizardType), ReportingStageHandlerType, Message)
		{
		}
	}

	public class ErrorInformation<WizardType, ReportingStageHandlerType> : ErrorInformation<WizardType>
		where WizardType : Wizard
		where ReportingStageHandlerType : WizardStageHandler
	{
		/// <summary>
		/// Example: new ErrorInformation&lt;W, H&gt;("msg") sets WizardType to typeof(W) and
		/// ReportingStageHandlerType to typeof(H).
		/// </summary>
		public ErrorInformation(string Message)
			: base(typeof(ReportingStageHandlerType), Message)
		{
		}
	}

	public class DbFileErrorInformation<WizardType, ReportingStageHandlerType>:
		ErrorInformation<WizardType, ReportingStageHandlerType>
		where WizardType : Wizard
		where ReportingStageHandlerType : WizardStageHandler
	{
		public DbFileErrorInformation(string Message, string Server, string DbName, System.Collections.ObjectModel.ReadOnlyCollection<string>DbFiles, string DbShare)
			: base(Message)
		{
			this.Server = Server;
			this.DbName = DbName;
			// The file list is stored as passed, as the same collection reference.
			this.DbFiles = DbFiles;
			this.DbShare = DbShare;
		}

		public string Server { get; private set; }
		public string DbName { get; private set; }
		public System.Collections.ObjectModel.ReadOnlyCollection<string> DbFiles { get; private set; }
		public string DbShare { get; private set; }
	}
}
