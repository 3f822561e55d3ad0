/*
 * Creates one ConfigTaskInfo for each available task type by instantiating the type with Activator
 * and recording its assembly and full type name. Types that fail to instantiate, or that cannot be
 * cast to ITask, are skipped without notice, and the dictionary keys are not used.
 */
using System;
using System.Collections.Generic;
using IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects;
using IxvoTia.OfficeKit.Business.Logic;

namespace IxvoTia.OfficeKit.Business.Configuration
{
	[Serializable]
	public sealed class ConfigTaskInfoCollection : IAccessCollection<ConfigTaskInfo>
	{
		public ConfigTaskInfoCollection(Dictionary<string, Type> AvailableTaskTypes)
		{
			foreach (KeyValuePair<string, Type> TaskType in AvailableTaskTypes)
			{
				try
				{
					ConfigTaskInfo TaskInfo =
						new ConfigTaskInfo(
							(ITask)Activator.CreateInstance(TaskType.Value),
							TaskType.Value.Assembly.FullName,
							TaskType.Value.FullName
						);
					Add(TaskInfo);
				}
				catch { }
			}
		}
	}
}
