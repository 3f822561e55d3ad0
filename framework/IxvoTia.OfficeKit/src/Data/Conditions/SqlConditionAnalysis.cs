/*
 * Finds the operand types of SQL condition and function classes by reflection. Each method climbs
 * the base-type chain of the given type until it reaches a constructed SqlCondition<,>,
 * SqlCondition<> or SqlFunction<,,>, and reports only those generic arguments that are concrete
 * types. A SqlConditionShortCutAttribute on a class lets the two-operand lookup analyse another
 * type in its place, closing an open generic target over the queried type's own argument.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

namespace IxvoTia.OfficeKit.Data.Conditions
{
    public static class SqlConditionAnalysis
    {
        /// <summary>
        /// Returns true as soon as a SqlCondition&lt;,&gt; is found in the chain, even when Left or
        /// Right stay null. For example, the open definition of a class declared as Eq&lt;T&gt; :
        /// SqlCondition&lt;T,T&gt; yields true with both outputs null, because its base arguments
        /// are still the parameter T.
        /// </summary>
        public static bool GetSqlConditionTypes(Type SqlConditionType, out Type Left, out Type Right)
        {
            Left = null;
            Right = null;

            SqlConditionShortCutAttribute shortCut = (SqlConditionShortCutAttribute)Attribute.GetCustomAttribute(SqlConditionType, typeof(SqlConditionShortCutAttribute));
            // The shortcut is resolved before the subclass test, so the redirected type, not the
            // original, must derive from SqlConditionObject<bool>.
            if (shortCut != null)
                SqlConditionType = shortCut.GetAnalysisType(SqlConditionType);

            if (SqlConditionType.IsSubclassOf(typeof(SqlConditionObject<bool>)))
            {
                while (SqlConditionType != null)
                {
                    if (
                        SqlConditionType.IsGenericType
                        &&
                        (typeof(SqlCondition<,>) == SqlConditionType.GetGenericTypeDefinition())
                    )
                    {
                        Type[] Params = SqlConditionType.GetGenericArguments();

                        if (!Params[0].IsGenericParameter)
                            Left = Params[0];

                        if (!Params[1].IsGenericParameter)
                            Right = Params[1];

                        return true;
                    }
                    // Once BaseType runs out, the loop ends and false is returned.
                    SqlConditionType = SqlConditionType.BaseType;
                }
            }
            return false;
        }

        /// <summary>
        /// Single-operand counterpart that looks for SqlCondition&lt;&gt;; unlike the two-operand
        /// overload it does not consult SqlConditionShortCutAttribute.
        /// </summary>
        public static bool GetSqlConditionTypes(Type SqlConditionType, out Type Left)
        {
            Left = null;

            if (SqlConditionType.IsSubclassOf(typeof(SqlConditionObject<bool>)))
            {
                while (SqlConditionType != null)
                {
                    if (
                        SqlConditionType.IsGenericType
                        &&
                        (typeof(SqlCondition<>) == SqlConditionType.GetGenericTypeDefinition())
                    )
                    {
                        Type[] Params = SqlConditionType.GetGenericArguments();

                        if (!Params[0].IsGenericParameter)
                            Left = Params[0];

                        return true;
                    }
                    SqlConditionType = SqlConditionType.BaseType;
                }
            }
            return false;
        }

        public static bool GetSqlFunctionTypes(Type SqlFunctionType, out Type Result, out Type Left, out Type Right)
        {
            Result = null;
            Left = null;
            Right = null;
            // Functions are tested against the non-generic SqlConditionObject rather than
            // SqlConditionObject<bool>, and the three arguments of SqlFunction<,,> map in order to
            // Result, Left and Right.
            if (SqlFunctionType.IsSubclassOf(typeof(SqlConditionObject)))
            {
                while (SqlFunctionType != null)
                {
                    if (
                        SqlFunctionType.IsGenericType
                        &&
                        (typeof(SqlFunction<,,>) == SqlFunctionType.GetGenericTypeDefinition())
                    )
                    {
                        Type[] Params = SqlFunctionType.GetGenericArguments();

                        if (!Params[0].IsGenericParameter)
                            Result = Params[0];

                        if (!Params[1].IsGenericParameter)
                            Left = Params[1];

                        if (!Params[2].IsGenericParameter)
                            Right = Params[2];

                        return true;
                    }
                    SqlFunctionType = SqlFunctionType.BaseType;
                }
            }
            return false;
        }
    }

    /// <summary>
    /// Declared with Inherited = false, so only the class that carries the attribute is redirected,
    /// not classes derived from it.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = false, AllowMultiple = false)]
    public sealed class SqlConditionShortCutAttribute : Attribute
    {
        private Type _AnalysisType;

        public SqlConditionShortCutAttribute(Type AnalysisType)
        {
            this._AnalysisType = AnalysisType;
        }

        public Type AnalysisType { get { return this._AnalysisType; } }

        /// <summary>
        /// For example, a shortcut to typeof(X&lt;&gt;) on Y&lt;T&gt;, queried with Y&lt;int&gt;,
        /// returns X&lt;int&gt;; queried with the open Y&lt;&gt;, it returns X&lt;&gt; unchanged
        /// because the query still contains generic parameters.
        /// </summary>
        public Type GetAnalysisType(Type SqlConditionType)
        {
            if (
                this.AnalysisType.IsGenericTypeDefinition
                &&
                (!SqlConditionType.ContainsGenericParameters)
            )
            {
                List<Type> ShortCutParams = new List<Type>(this.AnalysisType.GetGenericArguments());
                List<Type> AnalysisParams = new List<Type>(SqlConditionType.GetGenericArguments());


                // A non-generic class pointing at an open generic target has zero arguments and so
                // also throws here.
                if ((ShortCutParams.Count != 1) || (AnalysisParams.Count != 1))
                    throw new NotSupportedException("ShortCutAttributes for Types with more than one Generic Parameter are not supported yet!");

                return this.AnalysisType.MakeGenericType(AnalysisParams.ToArray());
            }
            return this.AnalysisType;
        }
    }
}
