using System;

namespace IxvoTia.OfficeKit.Plugin.HandlingInterfaces
{
    /// <summary>
    /// Dienst der Job-Services (KIT.JobServices.Default): führt die geplanten Jobs (TJobDescription,
    /// TJobSchedule) aus, deren Termine fällig sind.
    /// </summary>
    public interface IJobService : IKitServiceService
    {
        /// <summary>
        /// Führt die bis heute fälligen Jobs aus, netzwerkweit nur von einem Rechner zugleich.
        /// </summary>
        bool DoJobsAutomaticCall();

        /// <summary>
        /// Führt die Jobs aus, deren Termine zwischen From und Till liegen (null: ohne Grenze).
        /// </summary>
        bool DoJobs(DateTime? From, DateTime? Till, string Filter);

        Communication.CallbackArgs.JobDescription GetJobInfos(DateTime? From, DateTime? To, string Filter);
    }

    /// <summary>
    /// Ein Plugin, das ein geplanter Job (JobType 1) ausführt: es meldet die ID seines Ergebnisses
    /// über den Callback, den es im Konstruktor bekommt.
    /// </summary>
    public interface IJobServiceCalls
    {
        KitServiceResult ExecuteScheduledJob();
    }
}

namespace IxvoTia.OfficeKit.Plugin.Communication.CallbackArgs
{
    /// <summary>
    /// Auskunft über die Jobs eines Zeitraums (IJobService.GetJobInfos).
    /// </summary>
    [Serializable]
    public sealed class JobDescription
    {
    }
}
