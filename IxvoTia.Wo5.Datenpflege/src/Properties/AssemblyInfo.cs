using IxvoTia.OfficeKit.Remoting.Loaders;

// Nur Assemblies mit diesem Attribut durchsucht der Plugin-Scanner nach Plugins (AssemblyInfo).
[assembly: IxvoTia.OfficeKit.RemoteLoader.KitPluginAssembly]
// Die DATEV-Exporte nutzen die Assemblies der Vorgänge (019) und der Buchhaltung (022) aus deren Plugin-Ordnern.
[assembly: AppDomainExtraSourcePath("../KIT_Vorgang")]
[assembly: AppDomainExtraSourcePath("../KIT_Buchhaltung")]
