// Stand-in für die native Seite des Skript-Hosts, den 002 (zaltaRix.CSharpScriptManagedWrapper) bedient: das
// native Programm ist nicht im Baum. Nachgebildet sind nur die Felder und Aufrufe, die die verwaltete Hülle nutzt:
// die native Hülle (Zähler und Rückrufe des Programms für Getter, Setter, Funktionen und Fehler), die
// VARIANT-Struktur und die Speicherverwaltung (new, Destruktor, delete).
using System;
using System.Runtime.InteropServices;

/// <summary>The native VARIANT: type, three reserved words and the value (16 bytes on 32 bit, 24 on 64 bit).</summary>
[StructLayout(LayoutKind.Sequential)]
public struct tagVARIANT
{
	public ushort vt;
	public ushort wReserved1;
	public ushort wReserved2;
	public ushort wReserved3;
	public IntPtr data1;
	public IntPtr data2;
}

/// <summary>The native program's getter: writes the value of the named host variable to <c>result</c>.</summary>
[UnmanagedFunctionPointer(CallingConvention.StdCall, CharSet = CharSet.Unicode)]
public unsafe delegate void NativeGetter(string name, tagVARIANT* result);

/// <summary>The native program's setter: takes the new value of the named host variable.</summary>
[UnmanagedFunctionPointer(CallingConvention.StdCall, CharSet = CharSet.Unicode)]
public unsafe delegate void NativeSetter(string name, tagVARIANT* value);

/// <summary>The native program's function: <c>args</c> holds <c>argCount</c> VARIANTs; the result goes to <c>result</c>.</summary>
[UnmanagedFunctionPointer(CallingConvention.StdCall, CharSet = CharSet.Unicode)]
public unsafe delegate void NativeFunction(string name, tagVARIANT* args, int argCount, tagVARIANT* result);

/// <summary>The native program's error callback.</summary>
[UnmanagedFunctionPointer(CallingConvention.StdCall, CharSet = CharSet.Unicode)]
public delegate void NativeErrorCallback(string message);

/// <summary>
/// The native half of the wrapper (48 bytes on 64 bit). The native program sets a callback and counts the
/// host variables and functions it declares; a callback that is not set is zero.
/// </summary>
[StructLayout(LayoutKind.Sequential)]
public struct CSharpScriptUnmanagedWrapper
{
	public int numberOfGetters;
	public int numberOfSetters;
	public int numberOfFunctions;
	public IntPtr getter;
	public IntPtr setter;
	public IntPtr function;
	public IntPtr errorCallback;
}

/// <summary>The native memory functions: operator new, the wrapper's destructor and operator delete.</summary>
public static unsafe class Module1
{
	public static void* @new(uint size)
	{
		byte* memory = (byte*)Marshal.AllocHGlobal((int)size);
		for (uint i = 0; i < size; i++)
			memory[i] = 0;
		return memory;
	}

	/// <summary>The destructor: the callbacks are dropped.</summary>
	public static void mn(CSharpScriptUnmanagedWrapper* wrapper)
	{
		*wrapper = default(CSharpScriptUnmanagedWrapper);
	}

	public static void delete(void* memory, uint size)
	{
		Marshal.FreeHGlobal((IntPtr)memory);
	}
}
