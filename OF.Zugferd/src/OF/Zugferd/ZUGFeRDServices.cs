/*
 * Service plugin built on PrintManager that hands out service objects by name. GetService maps the
 * requested name to an implementation: the pre-validation class, the auto-settings class, the
 * import service (several names), the extra-settings service, or by default the print adapter. It
 * first checks that the type implements the expected interface, returning null if not. It then
 * gets an instance either from the base singleton mechanism, with the name prepended to the
 * parameters, or by constructing one with this prepended. The instance is returned wrapped as a
 * remoting ObjRef. DoManagementCommand handles only CLEANUP, which deletes the cached mapping ini
 * file.
 */
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Reflection;

using IxvoTia.OfficeKit.Plugin;
using IxvoTia.OfficeKit.Plugin.PluginInterfaces;
using IxvoTia.OfficeKit.Remoting;
using IxvoTia.OfficeKit.RemoteLoader;
using IxvoTia.OfficeKit.Printing;
using IxvoTia.OfficeKit.LifetimeServices;
using IxvoTia.OfficeKit.Helpers;


namespace OF.Zugferd
{
	[KitSingletonService]
	[ServicePlugin("KIT", "ZUGFeRD", "Services")]
	public class ZUGFeRDServices : PrintManager
	{
		/// <summary>
		/// Each construction overwrites this. The weak reference does not keep the service alive.
		/// </summary>
		internal static WeakReference<ZUGFeRDServices> Instance { get; private set; }
		public ZUGFeRDServices() : base()
		{
			ZUGFeRDServices.Instance = new WeakReference<ZUGFeRDServices>(this);
		}

		public override KitPrintServiceInfos PrintServiceProvider
		{
			get
			{
				// A new info object is built on each read.
				return new KitPrintServiceInfos
				{
					CreationID = "KIT.ZUGFeRD.Services",
					Description = "ZUGFeRD XML für Rechnungs-PDF-Ausgabe erzeugen",
					FriendlyName = "ZUGFeRD XML",
					PluginLocation = this.GetType().Assembly.GetAssemblyStorageFolder()
				};
			}
		}

		public override System.Runtime.Remoting.ObjRef GetService(string ServiceTypeFullName, object[] Parameters)
		{
			switch (ServiceTypeFullName)
			{
				case ("PrevalidateXRechnung"):
				case ("PrevalidateData"):
					var pdType = typeof(ZUGFeRD_PreValidateData);
					// A type that does not implement IModalServicePlugin yields null, meaning no
					// service.
					if (pdType.GetInterface(typeof(IModalServicePlugin).FullName) == null) return null;

					MarshalByRefObject pdInstance = null;
					if (Attribute.IsDefined(pdType, typeof(KitSingletonServiceAttribute)))
					{
						// The service name goes first. For example, Parameters {a, b} become
						// {"PrevalidateData", a, b}, so one singleton class can tell which name it
						// was requested under.
						var param = new object[Parameters.Length + 1];
						param[0] = ServiceTypeFullName;
						Parameters.CopyTo(param, 1);
						pdInstance = base.GetSingletonService(pdType, param);
					}
					else
					{
						var param = new object[Parameters.Length + 1];
						// On the non-singleton path, the constructor receives this manager as its
						// first argument, followed by the caller's parameters.
						param[0] = this;
						Parameters.CopyTo(param, 1);
						pdInstance = (MarshalByRefObject)(Activator.CreateInstance(pdType, param) as IPrintAdapter);
					}
					// The ObjRef is built for the type that Type.GetType resolves from the
					// requested name.
					return KitService.ServiceToObjRef(Type.GetType(ServiceTypeFullName), pdInstance);

				case ("AutoSettings"):
					var targetType = typeof(ZUGFeRD_AutoSettings);

					if (targetType.GetInterface(typeof(IModalServicePlugin).FullName) == null)
						return null;

					MarshalByRefObject asInstance = null;
					if (Attribute.IsDefined(targetType, typeof(KitSingletonServiceAttribute)))
					{
						var param = new object[Parameters.Length + 1];
						param[0] = ServiceTypeFullName;
						Parameters.CopyTo(param, 1);
						asInstance = base.GetSingletonService(targetType, param);
					}
					else
					{
						var param = new object[Parameters.Length + 1];
						param[0] = this;
						Parameters.CopyTo(param, 1);
						asInstance = (MarshalByRefObject)(Activator.CreateInstance(targetType, param) as IPrintAdapter);
					}
					return KitService.ServiceToObjRef(Type.GetType(ServiceTypeFullName), asInstance);

				// Three names share the import service; the name passed first in the parameters
				// lets it tell the requests apart.
				case ("EmbedInvoiceXmlInPdf"):
				case ("Import"):
				case ("ParseText4ExtraValues"):
					var svcType = typeof(ZUGFeRD_Import.ImportService);
					if (svcType.GetInterface(typeof(IModalServicePlugin).FullName) == null) return null;

					MarshalByRefObject svcInstance = null;
					if (Attribute.IsDefined(svcType, typeof(KitSingletonServiceAttribute)))
					{
						var param = new object[Parameters.Length + 1];
						param[0] = ServiceTypeFullName;
						Parameters.CopyTo(param, 1);
						svcInstance = base.GetSingletonService(svcType, param);
					}
					else
						throw new InvalidProgramException("class must be SingletonService");

					return KitService.ServiceToObjRef(Type.GetType(ServiceTypeFullName), svcInstance);

				// Same resolution as the import case, kept as its own case.
				case ("ChangeType"):
					var svcType1 = typeof(ZUGFeRD_Import.ImportService);
					if (svcType1.GetInterface(typeof(IModalServicePlugin).FullName) == null) return null;

					MarshalByRefObject svcInstance1 = null;
					if (Attribute.IsDefined(svcType1, typeof(KitSingletonServiceAttribute)))
					{
						var param = new object[Parameters.Length + 1];
						param[0] = ServiceTypeFullName;
						Parameters.CopyTo(param, 1);
						svcInstance1 = base.GetSingletonService(svcType1, param);
					}
					else
						throw new InvalidProgramException("class must be SingletonService");

					return KitService.ServiceToObjRef(Type.GetType(ServiceTypeFullName), svcInstance1);


				// Also served by the import service singleton.
				case ("ValidCodes"):
					var svcType2 = typeof(ZUGFeRD_Import.ImportService);
					if (svcType2.GetInterface(typeof(IModalServicePlugin).FullName) == null) return null;

					MarshalByRefObject svcInstance2 = null;
					if (Attribute.IsDefined(svcType2, typeof(KitSingletonServiceAttribute)))
					{
						var param = new object[Parameters.Length + 1];
						param[0] = ServiceTypeFullName;
						Parameters.CopyTo(param, 1);
						svcInstance2 = base.GetSingletonService(svcType2, param);
					}
					else
						throw new InvalidProgramException("class must be SingletonService");

					return KitService.ServiceToObjRef(Type.GetType(ServiceTypeFullName), svcInstance2);

				// Same singleton-only rule, applied to the extra-settings service.
				case ("ExtraSettings"):
					var svcType3 = typeof(ExtraSettings.ExtraSettingsService);
					if (svcType3.GetInterface(typeof(IModalServicePlugin).FullName) == null) return null;

					MarshalByRefObject svcInstance3 = null;
					if (Attribute.IsDefined(svcType3, typeof(KitSingletonServiceAttribute)))
					{
						var param = new object[Parameters.Length + 1];
						param[0] = ServiceTypeFullName;
						Parameters.CopyTo(param, 1);
						svcInstance3 = base.GetSingletonService(svcType3, param);
					}
					else
						throw new InvalidProgramException("class must be SingletonService");

					return KitService.ServiceToObjRef(Type.GetType(ServiceTypeFullName), svcInstance3);



				// Standard: passt bei Drucken und Vorschau!
				default:
					// Here the name is treated as an interface full name, for example for printing
					// and preview. The adapter is handed out only if it implements that interface.
					var targetType1 = typeof(ZUGFeRD_PrintAdapter);

					if (targetType1.GetInterface(ServiceTypeFullName) == null) return null;

					MarshalByRefObject instance = null;

					if (Attribute.IsDefined(targetType1, typeof(KitSingletonServiceAttribute)))
					{
						var param = new object[Parameters.Length + 1];
						param[0] = ServiceTypeFullName;
						Parameters.CopyTo(param, 1);
						instance = base.GetSingletonService(targetType1, param);
					}
					else
					{
						var param = new object[Parameters.Length + 1];
						param[0] = this;
						Parameters.CopyTo(param, 1);
						instance = (MarshalByRefObject)(Activator.CreateInstance(targetType1, param) as IPrintAdapter);
					}

					return KitService.ServiceToObjRef(Type.GetType(ServiceTypeFullName), instance);
			}
		}

		protected override bool DoManagementCommand(ParamContainer Params)
		{
			// Params is cast to object[] and only its first element is compared with CLEANUP.
			if (((object[])Params)[0] as string == "CLEANUP")
			{
				// Delete cached IniMapping ini files
				return ZUGFeRD_PrintAdapter.DeleteCurrentIniMappingFile();
			}

			// Any other command is reported as not handled.
			return false;
		}

	}
}
