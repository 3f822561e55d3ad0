// Stand-in für die Skript-Engine evrilix.CSharpScript (nicht über eine Paketquelle erhältlich), nur die Mitglieder,
// die 002 (zaltaRix.CSharpScriptManagedWrapper) aufruft. Ein Skript ist der Rumpf einer Methode; die angemeldeten
// Eigenschaften, Methoden und Host-Objekte stehen ihm als statische Mitglieder (dynamic) zur Verfügung, ein
// Elternobjekt als gleichnamige Klasse. Eigenschaften ohne Wert und Methoden gehen an die generischen Delegaten
// (Constants.PARSER). Übersetzt wird mit dem CSharpCodeProvider des Frameworks (unter Mono: mcs). Die Skripte
// laufen in der AppDomain des Aufrufers: InitializeDomain, ResetAppDomain, KeepAppDomainsLoaded,
// UnloadFinishedPersistentAppDomains und SkipAssemblyCopy merken sich nur ihre Einstellung.
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using evrilix.CSharpScript.Utilities;
using Microsoft.CSharp;

namespace evrilix.CSharpScript.Engine
{
	/// <summary>Reads a host value; the name is "Property" or "ParentObject.Property".</summary>
	public delegate object VarHandlerGet(string name);
	/// <summary>Writes a host value.</summary>
	public delegate void VarHandlerSet(string name, object value);
	/// <summary>Calls a host function with the script's arguments and returns its result.</summary>
	public delegate object FunctionHandler(string name, object[] args);
	/// <summary>Receives the text of a compile or run error while <see cref="CSharpScriptEngine.UseErrorCallback"/> is set.</summary>
	public delegate void ErrorHandler(string message);

	public static class Constants
	{
		public static class PARSER
		{
			public const string GENERICGETTERNAME = "GenericGetter";
			public const string GENERICSETTERNAME = "GenericSetter";
			public const string GENERICFUNCTIONNAME = "GenericFunction";
		}
	}

	public class CSharpScriptEngine
	{
		private const string ScriptClass = "CSharpScript";

		private class PropertyDefinition
		{
			public string ParentObjectName;
			public string Name;
			public bool HasValue;
			public bool CreateSetter;
		}

		private readonly Dictionary<string, Delegate> _delegates = new Dictionary<string, Delegate>();
		private readonly Dictionary<string, object> _values = new Dictionary<string, object>();
		private readonly List<PropertyDefinition> _properties = new List<PropertyDefinition>();
		private readonly List<MethodDefinition> _methods = new List<MethodDefinition>();
		private readonly List<string> _hostObjects = new List<string>();
		private ErrorHandler _errorCallback;
		private Thread _runningThread;
		private uint _domainID;
		private bool _skipAssemblyCopy;

		/// <summary>Compile and run errors go to the error callback instead of being thrown.</summary>
		public static bool UseErrorCallback { get; set; }
		/// <summary>Only with this set does a script get debug information.</summary>
		public bool AllowDebug { get; set; }
		public bool KeepAppDomainsLoaded { get; set; }

		public void AddDelegate(string name, Delegate handler)
		{
			_delegates[name] = handler;
		}

		public void AddErrorCallback(ErrorHandler handler)
		{
			_errorCallback = handler;
		}

		/// <summary>A property with a value keeps it in the engine; one without goes to the generic getter and setter.</summary>
		public void AddProperty(string parentObjectName, string propertyName, object value, bool createSetter)
		{
			_properties.Add(new PropertyDefinition { ParentObjectName = parentObjectName, Name = propertyName, HasValue = value != null, CreateSetter = createSetter });
			if (value != null)
				_values[FullName(parentObjectName, propertyName)] = value;
		}

		public void AddMethod(string parentObjectName, string methodName)
		{
			_methods.Add(new MethodDefinition(methodName) { ParentObjectName = parentObjectName });
		}

		/// <summary>The object is handed to the script as it is, so only objects of this process can be used.</summary>
		public void AddHostObject(string objectName, object dispatch, uint processID)
		{
			Logger.Log(String.Format("host object {0} of process {1}", objectName, processID));
			_values[objectName] = dispatch;
			if (!_hostObjects.Contains(objectName))
				_hostObjects.Add(objectName);
		}

		public void InitializeDomain(uint domainID)
		{
			_domainID = domainID;
		}

		public void ResetAppDomain()
		{
			Logger.Log("reset of domain " + _domainID);
		}

		public void UnloadFinishedPersistentAppDomains()
		{
			Logger.Log("unload of finished domains");
		}

		public void SkipAssemblyCopy(bool skipCopy)
		{
			_skipAssemblyCopy = skipCopy;
		}

		/// <summary>Stops a script that is running on another thread; ProcessScript reports it as an error.</summary>
		public void AbortExecution()
		{
			Thread running = _runningThread;
			if (running != null)
				running.Abort();
		}

		/// <summary>Compiles the script and, unless <paramref name="compileOnly"/> is set, runs it.</summary>
		public void ProcessScript(string code, bool compileOnly, bool includeDebugInformation)
		{
			Assembly assembly = Compile(BuildSource(code), includeDebugInformation && AllowDebug);
			if (assembly == null || compileOnly)
				return;

			Type script = assembly.GetType(ScriptClass);
			script.GetField("__get").SetValue(null, Handler(Constants.PARSER.GENERICGETTERNAME));
			script.GetField("__set").SetValue(null, Handler(Constants.PARSER.GENERICSETTERNAME));
			script.GetField("__call").SetValue(null, Handler(Constants.PARSER.GENERICFUNCTIONNAME));
			script.GetField("__values").SetValue(null, _values);

			Logger.Log("running script");
			_runningThread = Thread.CurrentThread;
			try
			{
				script.GetMethod("Run").Invoke(null, null);
			}
			catch (TargetInvocationException ex)
			{
				if (ex.InnerException is ThreadAbortException)
				{
					Thread.ResetAbort();
					ReportError("Script execution aborted");
				}
				else
				{
					ReportError("Script error: " + ex.InnerException.Message);
				}
			}
			catch (ThreadAbortException)
			{
				Thread.ResetAbort();
				ReportError("Script execution aborted");
			}
			finally
			{
				_runningThread = null;
			}
		}

		private Delegate Handler(string name)
		{
			Delegate handler;
			return _delegates.TryGetValue(name, out handler) ? handler : null;
		}

		private static string FullName(string parentObjectName, string name)
		{
			return String.IsNullOrEmpty(parentObjectName) ? name : parentObjectName + "." + name;
		}

		private string BuildSource(string code)
		{
			StringBuilder members = new StringBuilder();
			// null stands for the members without a parent object; every parent object becomes a class.
			List<string> parents = new List<string> { null };
			foreach (string parent in _properties.Select(p => p.ParentObjectName).Concat(_methods.Select(m => m.ParentObjectName)))
				if (!String.IsNullOrEmpty(parent) && !parents.Contains(parent))
					parents.Add(parent);

			foreach (string parent in parents)
			{
				if (parent != null)
					members.AppendFormat("public static class {0} {{\n", parent);
				foreach (PropertyDefinition property in _properties)
				{
					if (String.IsNullOrEmpty(property.ParentObjectName) ? parent != null : property.ParentObjectName != parent)
						continue;
					string name = FullName(property.ParentObjectName, property.Name);
					string get = property.HasValue ? String.Format("__values[\"{0}\"]", name) : String.Format("__get(\"{0}\")", name);
					string set = property.HasValue ? String.Format("__values[\"{0}\"] = value;", name) : String.Format("__set(\"{0}\", value);", name);
					members.AppendFormat("public static dynamic {0} {{ get {{ return {1}; }}{2} }}\n", property.Name, get, property.CreateSetter ? " set { " + set + " }" : "");
				}
				foreach (MethodDefinition method in _methods)
				{
					if (String.IsNullOrEmpty(method.ParentObjectName) ? parent != null : method.ParentObjectName != parent)
						continue;
					members.AppendFormat("public static dynamic {0}(params object[] args) {{ return __call(\"{1}\", args); }}\n", method.Name, FullName(method.ParentObjectName, method.Name));
				}
				if (parent != null)
					members.Append("}\n");
			}
			foreach (string hostObject in _hostObjects)
				members.AppendFormat("public static dynamic {0} {{ get {{ return __values[\"{0}\"]; }} }}\n", hostObject);

			return "using System;\nusing System.Collections.Generic;\nusing System.Linq;\n"
				+ "public static class " + ScriptClass + " {\n"
				+ "public static evrilix.CSharpScript.Engine.VarHandlerGet __get;\n"
				+ "public static evrilix.CSharpScript.Engine.VarHandlerSet __set;\n"
				+ "public static evrilix.CSharpScript.Engine.FunctionHandler __call;\n"
				+ "public static IDictionary<string, object> __values;\n"
				+ members
				+ "public static void Run() {\n#line 1 \"Script\"\n" + code + "\n#line default\n}\n}\n";
		}

		/// <summary>Compiles the source, or takes the assembly of the same source from the cache.</summary>
		private Assembly Compile(string source, bool includeDebugInformation)
		{
			CompilerParameters parameters = new CompilerParameters(new[] { "System.dll", "System.Core.dll", "Microsoft.CSharp.dll", typeof(CSharpScriptEngine).Assembly.Location });
			parameters.IncludeDebugInformation = includeDebugInformation;
			string cacheFile = null;
			if (String.IsNullOrEmpty(Cache.CacheFileLocation))
			{
				parameters.GenerateInMemory = true;
			}
			else
			{
				Directory.CreateDirectory(Cache.CacheFileLocation);
				using (SHA1 sha1 = SHA1.Create())
					cacheFile = Path.Combine(Cache.CacheFileLocation, BitConverter.ToString(sha1.ComputeHash(Encoding.UTF8.GetBytes(source))).Replace("-", "") + ".dll");
				if (File.Exists(cacheFile))
				{
					Logger.Log("script taken from the cache " + cacheFile);
					return Assembly.LoadFrom(cacheFile);
				}
				parameters.OutputAssembly = cacheFile;
			}

			Logger.Log("compiling script");
			CompilerResults results;
			using (CSharpCodeProvider provider = new CSharpCodeProvider())
				results = provider.CompileAssemblyFromSource(parameters, source);

			StringBuilder errors = new StringBuilder();
			foreach (CompilerError error in results.Errors)
				if (!error.IsWarning)
					errors.AppendFormat("Script line {0}: {1} {2}\n", error.Line, error.ErrorNumber, error.ErrorText);
			if (errors.Length > 0)
			{
				ReportError(errors.ToString().TrimEnd());
				return null;
			}
			Cache.Trim();
			return cacheFile == null ? results.CompiledAssembly : Assembly.LoadFrom(cacheFile);
		}

		private void ReportError(string message)
		{
			Logger.Log(message);
			if (UseErrorCallback && _errorCallback != null)
				_errorCallback(message);
			else
				throw new InvalidOperationException(message);
		}
	}
}
