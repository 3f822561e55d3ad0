// Stand-in für List & Label 12 (evrilix.ListLabel12): Designer-Funktionen und -Objekte, die 008
// anmeldet. Ohne Designer ruft der Stand-in sie nur über EvaluateFunction auf, wenn ein Aufrufer
// das verlangt; gezeichnet wird nichts.
using System;
using System.Collections;
using System.Collections.Generic;

namespace evrilix.ListLabel12
{
	/// <summary>
	/// Defines the metadata for designer functions and designer objects, plus the two collections
	/// that hold them. Evaluate wraps its arguments in EvaluateFunctionEventArgs, raises
	/// EvaluateFunction and returns the ResultValue a handler set. With no handler attached,
	/// Evaluate returns null. The event data keeps only the argument count and the first two
	/// arguments. Both collections keep items in the order they were added and enumerate them
	/// untyped. The name indexer returns the first exact, case-sensitive match, or null if nothing
	/// matches.
	/// </summary>
	public interface IDesignerFunctionEnumeration { void Next(int size, out object functions, out int count); }
	public interface IDesignerObjectEnumeration { void Next(int size, out object functions, out int count); }

	public delegate void EvaluateFunctionHandler(object sender, EvaluateFunctionEventArgs e);

	public class EvaluateFunctionEventArgs : EventArgs
	{
		public EvaluateFunctionEventArgs(params object[] parameters)
		{
			Parameters = parameters.Length;
			Parameter1 = parameters.Length > 0 ? parameters[0] : null;
			Parameter2 = parameters.Length > 1 ? parameters[1] : null;
		}
		public int Parameters { get; private set; }
		public object Parameter1 { get; private set; }
		public object Parameter2 { get; private set; }
		public object ResultValue { get; set; }
	}

	public class DesignerFunctionParameter
	{
		public DesignerFunctionParameter(string description) { Description = description; }
		public string Description { get; set; }
		public LlParamType Type { get; set; }
	}

	public class DesignerFunction
	{
		public string FunctionName { get; set; }
		public string Description { get; set; }
		public string GroupName { get; set; }
		public int MinimalParameters { get; set; }
		public int MaximumParameters { get; set; }
		public LlParamType ResultType { get; set; }
		public DesignerFunctionParameter Parameter1 { get; set; }
		public bool IsConstantForConstantData { get; set; }
		public event EvaluateFunctionHandler EvaluateFunction;

		/// <summary>Wertet die Funktion mit den übergebenen Argumenten aus.</summary>
		public object Evaluate(object sender, params object[] parameters)
		{
			var e = new EvaluateFunctionEventArgs(parameters);
			if (EvaluateFunction != null)
				EvaluateFunction(sender, e);
			return e.ResultValue;
		}
	}

	public class DesignerObject
	{
		public string ObjectName { get; set; }
		public string Description { get; set; }
	}

	public class DesignerFunctionCollection : IEnumerable
	{
		readonly List<DesignerFunction> Items = new List<DesignerFunction>();
		public void Add(DesignerFunction function) { Items.Add(function); }
		public int Count { get { return Items.Count; } }
		public DesignerFunction this[string name] { get { return Items.Find(f => f.FunctionName == name); } }
		public DesignerFunctionEnumerator GetEnumerator() { return new DesignerFunctionEnumerator(Items); }
		IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }

		public class DesignerFunctionEnumerator : IEnumerator
		{
			readonly IEnumerator Inner;
			internal DesignerFunctionEnumerator(List<DesignerFunction> items) { Inner = items.GetEnumerator(); }
			public object Current { get { return Inner.Current; } }
			public bool MoveNext() { return Inner.MoveNext(); }
			public void Reset() { Inner.Reset(); }
		}
	}

	public class DesignerObjectCollection : IEnumerable
	{
		readonly List<DesignerObject> Items = new List<DesignerObject>();
		public void Add(DesignerObject item) { Items.Add(item); }
		public int Count { get { return Items.Count; } }
		public DesignerObjectEnumerator GetEnumerator() { return new DesignerObjectEnumerator(Items); }
		IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }

		public class DesignerObjectEnumerator : IEnumerator
		{
			readonly IEnumerator Inner;
			internal DesignerObjectEnumerator(List<DesignerObject> items) { Inner = items.GetEnumerator(); }
			public object Current { get { return Inner.Current; } }
			public bool MoveNext() { return Inner.MoveNext(); }
			public void Reset() { Inner.Reset(); }
		}
	}
}
