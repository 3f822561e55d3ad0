/*
 * Builds binary trees out of condition lists. BuildListTree turns an array condition into a
 * right-nested chain of ListPartConditionObject nodes that keeps the original item order. The node
 * class only stores its two sides and returns them.
 */
namespace IxvoTia.OfficeKit.Data.Conditions
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using Newtonsoft.Json;
    using System.Collections.Generic;
    using IxvoTia.OfficeKit.Helpers;

    static class Helpers
    {
        /// <summary>
        /// Items are pushed onto a stack, so they come back last item first. For example, [A, B, C]
        /// pops C first, then wraps B and C as (B, C), and then wraps A to give (A, (B, C)). An
        /// empty array yields EmptyResult, a single item is returned unwrapped, and any input that
        /// is not a SqlConditionObjectArray throws.
        /// </summary>
        public static void BuildListTree<ListPartType, ItemType>(ref SqlConditionObject<ItemType> List, SqlConditionObject<ItemType[]> Items, SqlConditionObject<ItemType> EmptyResult) where ListPartType : ListPartConditionObject<ItemType>, new()
        {
            if (Items is SqlConditionObjectArray<ItemType>)
            {
                Stack<SqlConditionObject<ItemType>> Stk = new Stack<SqlConditionObject<ItemType>>();
                foreach (SqlConditionObject<ItemType> o in (Items as SqlConditionObjectArray<ItemType>))
                {
                    Stk.Push(o);
                }

                if (Stk.Count == 0)
                {
                    List = EmptyResult;
                    return;
                }

                if (Stk.Count == 1)
                {
                    List = Stk.Pop();
                    return;
                }

                SqlConditionObject<ItemType> LS = Stk.Pop();

                while (Stk.Count > 0)
                {
                    SqlConditionObject<ItemType> RS = Stk.Pop();
                    ListPartType ListPart = new ListPartType();
                    ListPart.Init(RS, LS);
                    LS = ListPart;
                }

                List = LS;
                return;
            }

            throw new Exception("not implemented yet!");
        }

        [Serializable]
        internal class ListPartConditionObject<ItemType>
            : SqlConditionObject<ItemType>
        {
            protected SqlConditionObject<ItemType> LeftSide;
            protected SqlConditionObject<ItemType> RightSide;

            /// <summary>
            /// The parameterless constructor satisfies the new() constraint of BuildListTree, which
            /// fills both sides afterwards through Init.
            /// </summary>
            internal ListPartConditionObject()
                : base()
            {

            }
            internal ListPartConditionObject(SqlConditionObject<ItemType> LS, SqlConditionObject<ItemType> RS) : this()
            {
                Init(LS, RS);
            }

            internal virtual void Init(SqlConditionObject<ItemType> LS, SqlConditionObject<ItemType> RS)
            {
                LeftSide = LS;
                RightSide = RS;
            }

            public override SqlConditionObject GetLeftSide()
            {
                return LeftSide;
            }

            public override SqlConditionObject GetRightSide()
            {
                return RightSide;
            }
        }
    }
}
