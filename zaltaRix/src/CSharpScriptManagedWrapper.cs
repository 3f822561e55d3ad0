using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using evrilix.CSharpScript.Engine;
using evrilix.CSharpScript.Utilities;

namespace zaltaRix
{
	/// <summary>The interop interface to the CSharpScript native DLL.</summary>
	[Serializable]
	public partial class CSharpScriptManagedWrapper : IDisposable
	{
	#region Private Variables and Constants
		/// <summary>The managed CSharpScriptEngine.</summary>
		private CSharpScriptEngine _cSharpScript;

		/// <summary>The corresponding unmanaged pointer.</summary>
		private unsafe CSharpScriptUnmanagedWrapper* _cSharpScriptUnmanagedWrapper = null;

		/// <summary>Cache of COM objects for releasing after a script has finished.</summary>
		private List<object> _comObjects;

		private static bool _hasSetRemotingLeaseTime = false;
	#endregion

	#region Public Variables
		/// <summary>Whether to include debug information in CSharpScript execution.</summary>
		public bool bIncludeDebugInformation = false;
	#endregion

	#region Methods

	#region Private Methods
		/// <summary>Converts the VARIANT structure into a CLR-environment object using Marshal.GetObjectForNativeVariant.</summary>
		/// <param name="pVariant">The pointer to the unmanaged VARIANT structure.</param>
		/// <returns>The created object from the VARIANT.</returns>
		private unsafe object VariantToObject(tagVARIANT* pVariant)
		{
			// The pointer must address a valid VARIANT for the duration of the call.
			return Marshal.GetObjectForNativeVariant((IntPtr)pVariant);
		}

		/// <summary>Reset variables that should only be valid for the next call.</summary>
		private void ResetOneTimeVariables()
		{
			Logger.ForceLogging = false; // just valid for next ever
		}

		/// <summary>Destructor.</summary>
		private unsafe void DestroyNativeWrapper()
		{
			if (_cSharpScriptUnmanagedWrapper != null)
			{
				CSharpScriptUnmanagedWrapper* nativeWrapper = _cSharpScriptUnmanagedWrapper;
				Module1.mn(nativeWrapper);
				Module1.delete((void*)nativeWrapper, 48u);
				_cSharpScriptUnmanagedWrapper = null;
			}
		}
	#endregion

		/// <summary>Get the internal unmanaged wrapper object.</summary>
		/// <returns>The pointer to the CSharpScriptUnmanagedWrapper.</returns>
		public unsafe CSharpScriptUnmanagedWrapper * GetCSharpScriptUnmanagedWrapper()
		{
			return _cSharpScriptUnmanagedWrapper;
		}
			
		/// <summary>Calls the compiler with the code.</summary>
		/// <param name="code">The script.</param>
		public unsafe void LoadScript(string code)
		{
			// The native wrapper must already exist, since its counters are read here. A generic
			// delegate is registered only when the host declared at least one getter, setter or
			// function.
			if (_cSharpScriptUnmanagedWrapper->numberOfGetters > 0)
				_cSharpScript.AddDelegate(Constants.PARSER.GENERICGETTERNAME, new VarHandlerGet(VarHandlerGetWrapper));

			if (_cSharpScriptUnmanagedWrapper->numberOfSetters > 0)
				_cSharpScript.AddDelegate(Constants.PARSER.GENERICSETTERNAME, new VarHandlerSet(VarHandlerSetWrapper));

			if (_cSharpScriptUnmanagedWrapper->numberOfFunctions > 0)
				_cSharpScript.AddDelegate(Constants.PARSER.GENERICFUNCTIONNAME, new FunctionHandler(FunctionHandlerWrapper));

			try
			{
				_cSharpScript.ProcessScript(code, false, bIncludeDebugInformation);

				// ForceLogging covers a single run, so it is cleared once ProcessScript returns. If
				// ProcessScript throws, this reset is skipped, but the COM release below still runs.
				ResetOneTimeVariables();
			}
			finally
			{
				// Releases every host object added through AddHostObject. After this, the script side
				// can no longer use them through these wrappers.
				foreach (object elemObject in _comObjects)
					Marshal.FinalReleaseComObject(elemObject);
				_comObjects.Clear();
			}
		}

		/// <summary>Aborts the script execution.</summary>
		public void AbortExecution()
		{
			_cSharpScript.AbortExecution();
		}

		/// <summary>Force logging for debug purpose.</summary>
		/// <param name="enableLogging">Enable logging.</param>
		public void EnableLogging([MarshalAs(UnmanagedType.U1)] bool enableLogging)
		{
			// Stays in effect until the end of the next LoadScript, which clears it.
			Logger.ForceLogging = enableLogging;
		}

		/// <summary>Initialize appdomain and compartment.</summary>
		/// <param name="domainID">The domain ID to initialize the appdomain for.</param>
		public void InitializeDomain(uint domainID)
		{
			_cSharpScript.InitializeDomain(domainID);
		}

		/// <summary>Reset persistent appdomain.</summary>
		public void ResetAppDomain()
		{
			_cSharpScript.ResetAppDomain();
		}

		/// <summary>Adds an constant to the engine's appdomain.</summary>
		/// <param name="parentObjectName">The parent object name.</param>
		/// <param name="constantName">Name of the constant.</param>
		/// <param name="constantValue">The value of the constant.</param>
		public void AddConstantBOOL(string parentObjectName, string constantName, [MarshalAs(UnmanagedType.U1)] bool constantValue)
		{
			// A constant gets its value now and no setter, so scripts cannot change it.
			_cSharpScript.AddProperty(parentObjectName, constantName, constantValue, false);
		}

		/// <summary>Add callback for error handling.</summary>
		public void AddErrorCallback()
		{
			_cSharpScript.AddErrorCallback(new ErrorHandler(ErrorHandlerWrapper));
		}

		/// <summary>Adds the host object.</summary>
		/// <param name="objectName">Name of the object.</param>
		/// <param name="dispatch">The unmanaged pointer of the object's dispatch interface.</param>
		/// <param name="processID">The current process identifier for in-process and cross-process COM.</param>
		public void AddHostObject(string objectName, object dispatch, ValueType processID)
		{
			// The object is queued for release before the ID is converted, so it is released after
			// the next run even if the conversion throws.
			_comObjects.Add(dispatch);
			// Converting a boxed negative or oversized value throws OverflowException. A null ID
			// converts to 0.
			_cSharpScript.AddHostObject(objectName, dispatch, Convert.ToUInt32(processID));

			return;
		}

		/// <summary>Adds a method to an object.</summary>
		/// <param name="parentObjectName">Name of the parent object.</param>
		/// <param name="methodName">Name of the method.</param>
		public void AddMethod(string parentObjectName, string methodName)
		{
			_cSharpScript.AddMethod(parentObjectName, methodName);
		}

		/// <summary>Adds a property to an object.</summary>
		/// <param name="parentObjectName">Name of the parent object.</param>
		/// <param name="propertyName">Name of the property.</param>
		/// <param name="createSetter">Create a setter?</param>
		public void AddProperty(string parentObjectName, string propertyName, [MarshalAs(UnmanagedType.U1)] bool createSetter)
		{
			// No initial value is stored. A setter exists only when createSetter is true.
			_cSharpScript.AddProperty(parentObjectName, propertyName, null, createSetter);
		}

		/// <summary>Set an option of the engine.</summary>
		/// <param name="optionName">The name of the option.</param>
		/// <param name="optionValue">The value of the option.</param>
		public void SetOption(string optionName, string optionValue)
		{
			// Unknown option names are ignored. Cache, UseErrorCallback and Logger are set through
			// their types, so these options reach every wrapper in the process, not just this one.
			if (optionName == "evrilixCSharpScriptCacheDir")
			{
				Cache.CacheFileLocation = optionValue;
			}
			else if (optionName == "evrilixCSharpScriptCacheSize")
			{
				int cacheSize = 0;

				// A value that does not parse leaves the cache size as it was.
				if (Int32.TryParse(optionValue, out cacheSize))
					Cache.CacheSize = cacheSize;
			}
			else if (optionName == "evrilixCSharpScriptUseErrorCallback")
			{
				const string stringOptionTrue = "true";
				const string stringOptionFalse = "false";

				// Matched without regard to case. Any value other than true or false leaves the
				// setting unchanged.
				if (optionValue.ToLower() == stringOptionTrue)
					CSharpScriptEngine.UseErrorCallback = true;
				else if (optionValue.ToLower() == stringOptionFalse)
					CSharpScriptEngine.UseErrorCallback = false;
			}
			else if (optionName == "AllowDebug")
			{
				const string stringOptionTrue = "true";
				const string stringOptionFalse = "false";

				// Matched without regard to case. Any value other than true or false leaves the
				// setting unchanged.
				if (optionValue.ToLower() == stringOptionTrue)
					_cSharpScript.AllowDebug = true;
				else if (optionValue.ToLower() == stringOptionFalse)
					_cSharpScript.AllowDebug = false;
			}
			else if (optionName == "evrilixCSharpScriptKeepAppDomainsLoaded")
			{
				// The option value is ignored. Naming the option is enough to turn this on.
				_cSharpScript.KeepAppDomainsLoaded = true;
			}
			else if (optionName == "evrilixCSharpScriptUnloadFinishedPersistentAppDomains")
			{
				// Keeping is turned off first, so domains unloaded here are not kept again.
				_cSharpScript.KeepAppDomainsLoaded = false;
				_cSharpScript.UnloadFinishedPersistentAppDomains();
			}
		}

		/// <summary>Do not copy necessary assemblies.</summary>
		/// <param name="skipCopy">Skip assemblies.</param>
		public void SkipAssemblyCopy([MarshalAs(UnmanagedType.U1)] bool skipCopy)
		{
			_cSharpScript.SkipAssemblyCopy(skipCopy);
		}
	#endregion

	#region IDisposable Implementation
		/// <summary>Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.</summary>
		/// <param name="disposing">Whether the function is called from the Dispose function.</param>
		protected virtual void Dispose( [MarshalAs(UnmanagedType.U1)] bool disposing)
		{
			// The native side is freed only on the disposing path.
			if (disposing)
			{
				this.DestroyNativeWrapper();
			}
		}

		/// <summary>Disposes the object.</summary>
		public void Dispose()
		{
			this.Dispose(true);
			GC.SuppressFinalize(this);
		}
	#endregion
	}
} // namespace zaltaRix
