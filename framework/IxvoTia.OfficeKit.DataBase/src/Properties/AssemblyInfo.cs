// Die Framework-Assembly trägt selbst Plugins (KIT.DataBaseManager.Default, KIT.DbAdminTools.*, ...):
// nur Assemblies mit diesem Attribut durchsucht der Plugin-Scanner nach Plugins (AssemblyInfo).
[assembly: IxvoTia.OfficeKit.RemoteLoader.KitPluginAssembly]
