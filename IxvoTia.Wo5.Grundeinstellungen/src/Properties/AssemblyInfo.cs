// Nur Assemblies mit diesem Attribut durchsucht der Plugin-Scanner nach Plugins (AssemblyInfo).
[assembly: IxvoTia.OfficeKit.RemoteLoader.KitPluginAssembly]
