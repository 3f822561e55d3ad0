using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using evrilix.CSharpScript.Engine;

namespace zaltaRix
{
	/// <summary>Construction and the handlers that pass the engine's calls on to the native program.</summary>
	public partial class CSharpScriptManagedWrapper
	{
		/// <summary>Creates the engine and the native wrapper, which the native program gets through
		/// GetCSharpScriptUnmanagedWrapper and fills with its callbacks and counters.</summary>
		public unsafe CSharpScriptManagedWrapper()
		{
			_cSharpScript = new CSharpScriptEngine();
			_comObjects = new List<object>();
			_cSharpScriptUnmanagedWrapper = (CSharpScriptUnmanagedWrapper*)Module1.@new(48u);
		}

		/// <summary>Asks the native getter for the value of a host variable.</summary>
		private unsafe object VarHandlerGetWrapper(string name)
		{
			NativeGetter getter = (NativeGetter)Marshal.GetDelegateForFunctionPointer(_cSharpScriptUnmanagedWrapper->getter, typeof(NativeGetter));
			tagVARIANT result = default(tagVARIANT);
			getter(name, &result);
			return VariantToObject(&result);
		}

		/// <summary>Hands the new value of a host variable to the native setter.</summary>
		private unsafe void VarHandlerSetWrapper(string name, object value)
		{
			NativeSetter setter = (NativeSetter)Marshal.GetDelegateForFunctionPointer(_cSharpScriptUnmanagedWrapper->setter, typeof(NativeSetter));
			tagVARIANT variant = default(tagVARIANT);
			Marshal.GetNativeVariantForObject(value, (IntPtr)(&variant));
			setter(name, &variant);
		}

		/// <summary>Calls a host function of the native program with the script's arguments.</summary>
		private unsafe object FunctionHandlerWrapper(string name, object[] args)
		{
			NativeFunction function = (NativeFunction)Marshal.GetDelegateForFunctionPointer(_cSharpScriptUnmanagedWrapper->function, typeof(NativeFunction));
			tagVARIANT* variants = stackalloc tagVARIANT[args.Length];
			for (int i = 0; i < args.Length; i++)
				Marshal.GetNativeVariantForObject(args[i], (IntPtr)(variants + i));
			tagVARIANT result = default(tagVARIANT);
			function(name, variants, args.Length, &result);
			return VariantToObject(&result);
		}

		/// <summary>Reports a compile or run error of the engine to the native program.</summary>
		private unsafe void ErrorHandlerWrapper(string message)
		{
			NativeErrorCallback errorCallback = (NativeErrorCallback)Marshal.GetDelegateForFunctionPointer(_cSharpScriptUnmanagedWrapper->errorCallback, typeof(NativeErrorCallback));
			errorCallback(message);
		}
	}
}
