namespace IxvoTia.Wo5.Menu.Properties;

[global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
[global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "15.9.0.0")]
internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase
{

  private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));

  public static Settings Default
  {
    get
    {
      return defaultInstance;
    }
  }

  /// <summary>Neu gefundene Plug-ins erscheinen im Menü (ihre Zeile in TPlugin wird mit UsageAllowed angelegt).</summary>
  [global::System.Configuration.ApplicationScopedSettingAttribute()]
  [global::System.Configuration.DefaultSettingValueAttribute("True")]
  public bool AllowNewPlugs
  {
    get
    {
      return ((bool)(this["AllowNewPlugs"]));
    }
  }

  /// <summary>Die in TMenue gespeicherte Kategorie gilt vor der des Plug-ins.</summary>
  [global::System.Configuration.ApplicationScopedSettingAttribute()]
  [global::System.Configuration.DefaultSettingValueAttribute("False")]
  public bool DataBaseCategoryWins
  {
    get
    {
      return ((bool)(this["DataBaseCategoryWins"]));
    }
  }
}
