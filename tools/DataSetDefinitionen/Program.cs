using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Xml.Linq;

using IxvoTia.OfficeKit.Data.Conditions.Compare;
using IxvoTia.OfficeKit.Data.Conditions.Objects;
using IxvoTia.OfficeKit.DataBase;

namespace IxvoTia.DataSetDefinitionen
{
    using TableDefinition = DataBaseManagerBase.TableDefinition;

    /// <summary>
    /// Werkzeug des Builds: liest die lesbaren DataSet-Beschreibungen der Teile (&lt;Teil&gt;/DataSets/*.xml)
    /// und schreibt jede als Memento von DataSetFactorySetup (mit den TableDefinitions) in die Datei
    /// &lt;Zielordner&gt;/&lt;Ordner&gt;/&lt;ID&gt;.&lt;Target&gt; (DataSetFactoryBase.MakeFileName), so wie
    /// DataBaseManager.GetDataSetDefinitionFile sie liest.
    /// Aufruf: IxvoTia.DataSetDefinitionen.exe &lt;Wurzel des Repos&gt; &lt;Programmordner&gt;
    /// </summary>
    static class Program
    {
        /// <summary>DataBaseManagerBase.DataSetFactoryBase (geschützt verschachtelt: über Reflection).</summary>
        static readonly Type Fabrik = typeof(DataBaseManagerBase).GetNestedType("DataSetFactoryBase", BindingFlags.NonPublic);

        /// <summary>
        /// Die Ordner der Teile: die Projektordner der Wurzel und die Teile der Framework-Assembly unter framework/.
        /// </summary>
        static IEnumerable<string> Teilordner(string Wurzel)
        {
            return Directory.GetDirectories(Wurzel).Concat(Directory.GetDirectories(Path.Combine(Wurzel, "framework"))).OrderBy(d => d, StringComparer.Ordinal);
        }

        static int Main(string[] args)
        {
            if (args.Length != 2)
            {
                Console.Error.WriteLine("Aufruf: IxvoTia.DataSetDefinitionen.exe <Wurzel des Repos> <Programmordner>");
                return 2;
            }
            string Wurzel = Path.GetFullPath(args[0]);
            string Programmordner = Path.GetFullPath(args[1]);
            int Anzahl = 0;
            try
            {
                foreach (string Teil in Teilordner(Wurzel))
                {
                    string Quellen = Path.Combine(Teil, "DataSets");
                    if (!Directory.Exists(Quellen))
                        continue;
                    foreach (string Quelle in Directory.GetFiles(Quellen, "*.xml").OrderBy(f => f, StringComparer.Ordinal))
                        Anzahl += SchreibeBeschreibungen(Quelle, Programmordner);
                }
                foreach (string Teil in Teilordner(Wurzel))
                    if (Directory.Exists(Path.Combine(Teil, "ConfigPack")))
                        foreach (string Quelle in Directory.GetFiles(Path.Combine(Teil, "ConfigPack"), "*.xml").OrderBy(f => f, StringComparer.Ordinal))
                            Anzahl += SchreibeConfigPack(Quelle, Programmordner);
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine("DataSet-Beschreibungen: " + ex.Message);
                return 1;
            }
            Console.WriteLine("DataSet-Beschreibungen: {0} Dateien nach {1}", Anzahl, Programmordner);
            return 0;
        }

        /// <summary>
        /// Eine Quelldatei: &lt;DataSetDefinitionen Ordner="..."&gt; mit &lt;DataSet ID="..." Target="grid|bo|view"&gt;,
        /// darin die Tabellen in der Reihenfolge des DataSets (die erste ist die Haupttabelle). Mehrere IDs (durch Leerzeichen
        /// getrennt) erhalten dieselbe Beschreibung.
        /// </summary>
        static int SchreibeBeschreibungen(string Quelle, string Programmordner)
        {
            XElement Wurzel = XDocument.Load(Quelle).Root;
            int Anzahl = 0;
            foreach (XElement DataSet in Wurzel.Elements("DataSet"))
            {
                string Ordner = (string)DataSet.Attribute("Ordner") ?? (string)Wurzel.Attribute("Ordner");
                string IDs = Pflicht(DataSet, "ID", Quelle);
                string Target = (string)DataSet.Attribute("Target") ?? "grid";
                if (string.IsNullOrEmpty(Ordner))
                    throw new Exception($"{Quelle}: DataSet {IDs} ohne Ordner");
                try
                {
                    // Eine Beschreibung, in die Datei jeder ID geschrieben.
                    byte[] Daten = MacheSetup(DataSet.Elements("Table").Select(t => MacheTabelle(t)).ToArray()).SerializeToBuffer();
                    foreach (string ID in IDs.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries))
                    {
                        string Datei = (string)Fabrik.GetMethod("MakeFileName").Invoke(null, new object[] { Path.Combine(Programmordner, Ordner), Target, ID });
                        Directory.CreateDirectory(Path.GetDirectoryName(Datei));
                        File.WriteAllBytes(Datei, Daten);
                        Anzahl++;
                    }
                }
                catch (Exception ex)
                {
                    throw new Exception($"{Quelle}, DataSet {IDs}: {ex.Message}", ex);
                }
            }
            foreach (XElement Zustand in Wurzel.Elements("Zustand"))
                Anzahl += SchreibeZustand(Zustand, (string)Wurzel.Attribute("Ordner"), Quelle, Programmordner);
            return Anzahl;
        }

        /// <summary>
        /// &lt;Zustand Datei="Name.Static.mem" Assembly="Plugin.dll" Typ="Klasse+Zustand"&gt; mit je Grid &lt;Grid Feld="..."/&gt;:
        /// der systemweite Anzeigezustand einer Maske (ihr Zustands-Memento mit einer Grid-Konfiguration ohne eigene
        /// Spaltenvorgaben je genanntem Feld) nach &lt;Ordner&gt;/&lt;Datei&gt;, wo die Maske ihn liest. Liegt das Plug-in
        /// (noch) nicht im Programmordner, entsteht die Datei nicht.
        /// </summary>
        static int SchreibeZustand(XElement Zustand, string Ordner, string Quelle, string Programmordner)
        {
            string Plugin = Path.Combine(Programmordner, Ordner, Pflicht(Zustand, "Assembly", Quelle));
            if (!File.Exists(Plugin))
                return 0;
            Type Typ = Assembly.LoadFrom(Plugin).GetType(Pflicht(Zustand, "Typ", Quelle), true);
            object Memento = Activator.CreateInstance(Typ, true);
            foreach (XElement Grid in Zustand.Elements("Grid"))
                Typ.GetField(Pflicht(Grid, "Feld", Quelle), BindingFlags.NonPublic | BindingFlags.Instance).SetValue(Memento, new IxvoTia.Wo5.GUITools.OKGridConfiguration());
            using (FileStream Ziel = new FileStream(Path.Combine(Programmordner, Ordner, Pflicht(Zustand, "Datei", Quelle)), FileMode.Create))
                ((IxvoTia.OfficeKit.Memento.Memento)Memento).SerializeToStream(Ziel);
            return 1;
        }

        /// <summary>
        /// &lt;Table Name="TDbTabelle" Alias="..." Concurrency="..."&gt; mit &lt;Select&gt; und je Beziehung
        /// &lt;Relation Name="..." Child="Alias der Kindtabelle" Type="Choice|privateDetail|sharedDetail"
        /// Key="Spalte dieser Tabelle" ChildKey="Spalte der Kindtabelle"/&gt; (Spalten, wie das DataSet sie nennt).
        /// Die Ordinalzahlen der Schlüssel sind ihre Stellen in den SELECTs.
        /// </summary>
        static TableDefinition MacheTabelle(XElement Tabelle)
        {
            string Name = Pflicht(Tabelle, "Name", null);
            string Alias = (string)Tabelle.Attribute("Alias");
            string Select = SelectAus(Tabelle);
            XElement[] Beziehungen = Tabelle.Elements("Relation").ToArray();
            // <Where Field="Spalte" Equals="Zahl"/>: die feste Einschränkung der Tabelle (WhereRestriction), z.B. eine von zwei Listen einer Tabelle.
            XElement Wo = Tabelle.Element("Where");
            var Definition = new TableDefinition(Name, Alias, Select, Wo == null ? null
                : new EQUAL<int>(new FULLYQUALIFIEDFIELD<int>(Name, Pflicht(Wo, "Field", null)), new LITERAL<int>((int)Wo.Attribute("Equals"))), Beziehungen.Length);
            string Concurrency = (string)Tabelle.Attribute("Concurrency");
            if (Concurrency != null)
                Definition.ConcurrencyHandling = (TableDefinition.ConcurrencyType)Enum.Parse(typeof(TableDefinition.ConcurrencyType), Concurrency);
            for (int i = 0; i < Beziehungen.Length; i++)
            {
                XElement B = Beziehungen[i];
                string Kind = Pflicht(B, "Child", null);
                XElement KindTabelle = Tabelle.Parent.Elements("Table").FirstOrDefault(t => ((string)t.Attribute("Alias") ?? (string)t.Attribute("Name")) == Kind)
                    ?? throw new Exception($"Beziehung {(string)B.Attribute("Name")}: Kindtabelle {Kind} fehlt");
                Definition.ChildRelationNames[i] = (string)B.Attribute("Name") ?? (Alias ?? Name) + "_" + Kind;
                Definition.RelationChildTableNames[i] = Kind;
                Definition.RelationType[i] = (TableDefinition.RelationTypes)Enum.Parse(typeof(TableDefinition.RelationTypes), Pflicht(B, "Type", null));
                Definition.MyKeyOrdinals[i] = Stelle(Select, Pflicht(B, "Key", null), out Definition.MyKeys[i]);
                Definition.MyChildrenKeysOrdinals[i] = Stelle(SelectAus(KindTabelle), Pflicht(B, "ChildKey", null), out Definition.MyChildrensKeys[i]);
            }
            return Definition;
        }

        /// <summary>Das SELECT einer Tabelle in einer Zeile, ohne Leerraum um die Kommas (so liest es der Parser des Frameworks).</summary>
        static string SelectAus(XElement Tabelle)
        {
            return Regex.Replace(Regex.Replace(((string)Tabelle.Element("Select") ?? "").Trim(), @"\s+", " "), @"\s?,\s?", ",");
        }

        /// <summary>
        /// Die Stelle einer Spalte (Alias, sonst Feldname) in der Feldliste des SELECTs, wie der Parser des Frameworks sie liest,
        /// und ihr Feld in SQL-Form ([Tabelle].[Feld]; so steht der Schlüssel in den Unterabfragen des DataBaseManagers).
        /// </summary>
        static int Stelle(string Select, string Spalte, out string Feld)
        {
            Match m = TableDefinition.Parser.SelectWQ.Match(Select);
            // Eine Unterabfrage im FROM ((SELECT * FROM [TPerson] WHERE …) AS [TPerson], die Personensuchen) liest der Parser nicht;
            // die Stelle steht in der Feldliste vor dem ersten FROM (dort trennt auch der DataBaseManager).
            if (!m.Success && Select.Contains(" FROM ("))
                m = TableDefinition.Parser.SelectWQ.Match(Select.Substring(0, Select.IndexOf(" FROM ") + 6) + "[T]");
            if (!m.Success)
                throw new Exception("SELECT nicht lesbar: " + Select);
            Group Namen = m.Groups[TableDefinition.Parser.SelectFieldName], Aliase = m.Groups[TableDefinition.Parser.SelectFieldAlias];
            for (int i = 0; i < Namen.Captures.Count; i++)
            {
                string Alias = i < Aliase.Captures.Count ? Aliase.Captures[i].Value : "";
                if ((Alias.Length > 0 ? Alias : Namen.Captures[i].Value) == Spalte)
                {
                    Feld = $"[{m.Groups[TableDefinition.Parser.SelectFieldTable].Captures[i].Value}].[{Namen.Captures[i].Value}]";
                    return i;
                }
            }
            throw new Exception($"Spalte {Spalte} fehlt im SELECT: {Select}");
        }

        /// <summary>Das Memento, das DataSetFactoryBase.GetState ergibt: ein DataSetFactorySetup mit den Tabellen.</summary>
        static IxvoTia.OfficeKit.Memento.Memento MacheSetup(TableDefinition[] Tabellen)
        {
            Type SetupTyp = Fabrik.GetNestedType("DataSetFactorySetup", BindingFlags.NonPublic);
            object Setup = Activator.CreateInstance(SetupTyp, true);
            SetupTyp.GetField("DataSetDefinition", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(Setup, Tabellen);
            return (IxvoTia.OfficeKit.Memento.Memento)Setup;
        }

        /// <summary>
        /// &lt;ConfigPack Assembly="Plugins/Ordner/Plugin.dll"&gt; mit je Konfiguration &lt;Config Schluessel="..." Typ="Klasse"&gt;:
        /// der Auslieferungsstand eines Plug-ins als ConfigDefaultDeploymentPack (Memento des Frameworks) in
        /// &lt;Programmordner&gt;/&lt;Ordner&gt;/&lt;Plugin&gt;.&lt;Major&gt;_&lt;Minor&gt;_&lt;Build&gt;.ConfigPack (Version der Assembly), wo der Start
        /// (KIT.ConfigDeployment.Default) ihn findet und in die Konfigurationstabellen des Mandanten überträgt. Jede Konfiguration
        /// ist ein Memento des Plug-ins, gebaut aus ihren Elementen (siehe Baue). Liegt das Plug-in (noch) nicht im
        /// Programmordner, entsteht die Datei nicht.
        /// </summary>
        static int SchreibeConfigPack(string Quelle, string Programmordner)
        {
            XElement Wurzel = XDocument.Load(Quelle).Root;
            string Relativ = Pflicht(Wurzel, "Assembly", Quelle);
            string Plugin = Path.Combine(Programmordner, Relativ);
            if (!File.Exists(Plugin))
                return 0;
            // Was das Plug-in braucht (Stand-ins, Pakete), liegt im Programmordner.
            AppDomain.CurrentDomain.AssemblyResolve += (s, e) =>
            {
                string Datei = Path.Combine(Programmordner, new AssemblyName(e.Name).Name + ".dll");
                return File.Exists(Datei) ? Assembly.LoadFrom(Datei) : null;
            };
            Assembly PluginAssembly = Assembly.LoadFrom(Plugin);
            XElement[] Configs = Wurzel.Elements("Config").ToArray();
            byte[][] Daten = Configs.Select(c => ((IxvoTia.OfficeKit.Memento.Memento)Baue(c, PluginAssembly, Quelle)).SerializeToBuffer()).ToArray();
            Version Version = PluginAssembly.GetName().Version;
            Version = new Version(Version.Major, Version.Minor, Version.Build);
            Type PackTyp = typeof(IxvoTia.Wo5.ConfigurationManager.ConfigurationDeploymentManagerBase).GetNestedType("ConfigDefaultDeploymentPack", BindingFlags.NonPublic);
            object Pack = Activator.CreateInstance(PackTyp, BindingFlags.NonPublic | BindingFlags.Instance, null,
                new object[] { Version, Configs.Select(c => Pflicht(c, "Schluessel", Quelle)).ToArray(), Daten }, null);
            PackTyp.GetProperty("AssotiatedAssembly").SetValue(Pack, Relativ);
            string Datei = Path.Combine(Path.GetDirectoryName(Plugin), string.Format("{0}.{1}_{2}_{3}.ConfigPack", Path.GetFileNameWithoutExtension(Plugin), Version.Major, Version.Minor, Version.Build));
            using (FileStream Ziel = new FileStream(Datei, FileMode.Create))
                ((IxvoTia.OfficeKit.Memento.Memento)Pack).SerializeToStream(Ziel);
            return 1;
        }

        /// <summary>
        /// Ein Objekt der Klasse Typ (aus dem Plug-in); jedes Kindelement setzt das gleichnamige Glied: mit Datei="..." den
        /// Inhalt der Datei (neben der Quelle), mit Kindelementen ein Feld aus Objekten (je Kind eines, mit eigenem Typ),
        /// sonst den Text (Aufzählung, Zahl, Wahrheitswert, Text).
        /// </summary>
        static object Baue(XElement Element, Assembly Assembly, string Quelle)
        {
            Type Typ = Assembly.GetType(Pflicht(Element, "Typ", Quelle), true);
            object Objekt = Activator.CreateInstance(Typ, true);
            foreach (XElement Glied in Element.Elements())
            {
                const BindingFlags Alle = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;
                PropertyInfo Eigenschaft = Typ.GetProperty(Glied.Name.LocalName, Alle);
                FieldInfo Feld = Eigenschaft == null ? Typ.GetField(Glied.Name.LocalName, Alle) ?? throw new Exception($"{Quelle}: {Typ.Name}.{Glied.Name} fehlt") : null;
                Type GliedTyp = Eigenschaft?.PropertyType ?? Feld.FieldType;
                object Wert;
                if (Glied.Attribute("Datei") != null)
                    Wert = File.ReadAllBytes(Path.Combine(Path.GetDirectoryName(Quelle), (string)Glied.Attribute("Datei")));
                else if (Glied.HasElements)
                {
                    object[] Teile = Glied.Elements().Select(e => Baue(e, Assembly, Quelle)).ToArray();
                    Array Feldwert = Array.CreateInstance(GliedTyp.GetElementType(), Teile.Length);
                    Array.Copy(Teile, Feldwert, Teile.Length);
                    Wert = Feldwert;
                }
                else if (GliedTyp.IsEnum)
                    Wert = Enum.Parse(GliedTyp, Glied.Value);
                else
                    Wert = Convert.ChangeType(Glied.Value, GliedTyp, System.Globalization.CultureInfo.InvariantCulture);
                if (Eigenschaft != null)
                    Eigenschaft.SetValue(Objekt, Wert);
                else
                    Feld.SetValue(Objekt, Wert);
            }
            return Objekt;
        }

        static string Pflicht(XElement E, string Attribut, string Quelle)
        {
            return (string)E.Attribute(Attribut) ?? throw new Exception($"{Quelle ?? E.Name.LocalName}: Attribut {Attribut} fehlt");
        }
    }
}
