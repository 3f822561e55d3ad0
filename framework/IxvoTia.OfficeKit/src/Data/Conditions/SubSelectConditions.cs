/*
 * Describes the FROM part of subselects and one-column subselect results.
 * FROM_TABLEINFO<CompareType> holds a main table, optionally joined through two fields to a
 * further FROM_TABLEINFO, so chains of joins nest through the non-generic base. Each instance
 * numbers itself, and the table-based constructors derive the aliases from that number. Rendering
 * resolves alias and join-field placeholders in this class and hands other placeholders to the
 * base. ONECOLUMNSUBSELECT takes its value and its left side from a fully qualified field, and its
 * right side from a second object.
 */
namespace IxvoTia.OfficeKit.Data.Conditions
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Text;
    using IxvoTia.OfficeKit.Data.Conditions.Objects;
    using IxvoTia.OfficeKit.Remoting.Caching;

    /// <summary>
    /// Arguement is a subselect with literaly one column
    /// </summary>
    /// <typeparam name="CompareType"></typeparam>
    public class INSUBSELECT<CompareType>
        : SqlComparisonMulti<CompareType>
    {
        public INSUBSELECT(SqlConditionObject<CompareType> LS, ONECOLUMNSUBSELECT<CompareType> SubSelect)
        {
        }
    }


    /// <summary>
    /// Non-generic base, so a join target can be a FROM_TABLEINFO of any CompareType. An example is
    /// the FROM_TABLEINFO&lt;object&gt; built for a plain join table.
    /// </summary>
    public abstract class FROM_TABLEINFO
        : SqlConditionObject<System.Data.DataTable[]>
    {
        protected FROM_TABLEINFO()
        {
        }
    }

    public class FROM_TABLEINFO<CompareType>
        : FROM_TABLEINFO
    {
        /// <summary>
        /// A static field exists per closed generic type, so FROM_TABLEINFO&lt;int&gt; and
        /// FROM_TABLEINFO&lt;string&gt; count separately. Each instance takes the next number; for
        /// example, the first instance of a type gets 0 and aliases a0 and b0.
        /// </summary>
        private static int cnt = 0;
        private int num = FROM_TABLEINFO<CompareType>.cnt++;

        private DBTABLE mainTable;
        private DBFIELD<CompareType> mainJoinField;
        private DBFIELD<CompareType> subJoinField;
        private FROM_TABLEINFO joinTables;


        private DBTABLE mainAlias;
        private DBTABLE subAlias;
        /// <summary>
        /// Built lazily by TreeLeftSide and kept for later calls.
        /// </summary>
        private SqlConditionObject _TreeLeftSide;


        public FROM_TABLEINFO(DBTABLE mainTable)
        {
            this.mainTable = mainTable;
            mainAlias = new DBTABLE("a" + num);
        }

        public FROM_TABLEINFO(DBTABLE mainTable, FROM_TABLEINFO joinTables, DBFIELD<CompareType> mainJoinField, DBFIELD<CompareType> subJoinField)
        {
            this.mainTable = mainTable;
            mainAlias = new DBTABLE("a" + num);

            this.joinTables = joinTables;
            subAlias = new DBTABLE("b" + num);

            this.mainJoinField = mainJoinField;
            this.subJoinField = subJoinField;


        }

        /// <summary>
        /// A plain join table is wrapped in its own FROM_TABLEINFO&lt;object&gt;, which draws its
        /// number and alias from the counter of the object type.
        /// </summary>
        public FROM_TABLEINFO(DBTABLE mainTable, DBTABLE joinTable, DBFIELD<CompareType> mainJoinField, DBFIELD<CompareType> subJoinField)
            : this(mainTable, new FROM_TABLEINFO<object>(joinTable), mainJoinField, subJoinField)
        {
        }

        /// <summary>
        /// The single-field overloads join on a column with the same name on both sides, by passing
        /// that field as both the main and the sub join field.
        /// </summary>
        public FROM_TABLEINFO(DBTABLE mainTable, DBTABLE joinTable, DBFIELD<CompareType> JoinField)
            : this(mainTable, joinTable, JoinField, JoinField)
        {
        }

        public FROM_TABLEINFO(DBTABLE mainTable, FROM_TABLEINFO joinTables, DBFIELD<CompareType> JoinField)
            : this(mainTable, joinTables, JoinField, JoinField)
        {
        }


        public FROM_TABLEINFO(SqlConditionObjectArray<string> JoinInfos, FROM_TABLEINFO subJoins)
        {
            this.joinTables = subJoins;
            // Only LITERAL<string> items count. Other elements of the array are dropped before the
            // length check.
            System.Collections.Generic.IEnumerable<LITERAL<string>> OfType = JoinInfos.OfType<LITERAL<string>>();
            System.Collections.Generic.IEnumerable<System.String> Select = OfType.Select<LITERAL<string>, System.String>((LITERAL<string> l) =>
            {
                return (string)l.GetValueObject();
            });
            string[] ArgList = Select.ToArray();
            // One string gives a table without a join. Three strings give the table, the main join
            // field and the sub join field, in the same order that TreeLeftSide produces. Any
            // other count throws InvalidProgramException.
            switch (ArgList.Length)
            {
                case 1:
                    this.mainTable = new DBTABLE(ArgList[0]);
                    break;
                case 3:
                    this.mainTable = new DBTABLE(ArgList[0]);
                    this.mainJoinField = new DBFIELD<CompareType>(ArgList[1]);
                    this.subJoinField = new DBFIELD<CompareType>(ArgList[2]);
                    break;
                default:
                    throw new InvalidProgramException("FROM_TABLEINFO kann nur 1 oder 3 Strings verarbeiten");
            }
        }

        public override SqlConditionObject GetObjectTreeRightSide()
        {
            return joinTables;
        }

        private SqlConditionObject TreeLeftSide
        {
            get
            {
                if (_TreeLeftSide == null)
                {
                    // With join fields, the left side becomes an array of the three names; without
                    // them, it is the table object itself.
                    _TreeLeftSide = (this.mainJoinField != null || this.subJoinField != null) ?
                    new SqlConditionObjectArray<string>(
                        (string)mainTable.GetValueObject(),
                        (string)mainJoinField.GetValueObject(),
                        (string)subJoinField.GetValueObject()
                    ) : (SqlConditionObject)mainTable;

                }

                return _TreeLeftSide;
            }
        }

        protected override
        void RenderingDispatcher<PatternSourceType>(StringBuilder sb, List<object> parameters, string RenderType, List<object> SubSelectInfos = null)
        {
            // {AR} and {AL} write the sub alias and the main alias, and {JR} and {JL} write the
            // sub and main join fields. Any other placeholder goes to the base dispatcher.
            switch (RenderType)
            {

                case "{AR}":
                    subAlias.Render<PatternSourceType>(sb, parameters, SubSelectInfos);
                    break;

                case "{AL}":
                    mainAlias.Render<PatternSourceType>(sb, parameters, SubSelectInfos);
                    break;

                case "{JR}":
                    subJoinField.Render<PatternSourceType>(sb, parameters, SubSelectInfos);
                    break;

                case "{JL}":
                    mainJoinField.Render<PatternSourceType>(sb, parameters, SubSelectInfos);
                    break;


                default:
                    base.RenderingDispatcher<PatternSourceType>(sb, parameters, RenderType, SubSelectInfos);
                    break;
            }
        }

        public override SqlConditionObject GetObjectTreeLeftSide()
        {
            return TreeLeftSide;
        }

        public override SqlConditionObject GetLeftSide()
        {
            return mainTable;
        }

        public override SqlConditionObject GetRightSide()
        {
            // If the join target has a further join of its own, the whole nested FROM_TABLEINFO is
            // returned; otherwise only its main table is returned. For example, a table wrapped by
            // the DBTABLE overloads has no joinTables, so that DBTABLE is returned.
            if (joinTables.GetObjectTreeRightSide() != null)
                return joinTables;
            else
                return joinTables.GetLeftSide();
        }

    }


    public class ONECOLUMNSUBSELECT<ResultType>
        : SqlConditionObject<ResultType[]>
    {
        private FULLYQUALIFIEDFIELD<ResultType> LS;
        private SqlConditionObject RS;

        /// <summary>
        /// Both the left side and the value come from LS. The right side of LS becomes this
        /// object's left side, and the left side of LS becomes the value that RenderValue appends
        /// as text.
        /// </summary>
        public override SqlConditionObject GetLeftSide()
        {
            return LS.GetRightSide();
        }

        public override object GetValueObject()
        {
            return LS.GetLeftSide();
        }

        public override SqlConditionObject GetRightSide()
        {
            return RS;
        }


        protected override void RenderValue<PatternSourceType>(StringBuilder sb, List<object> parameters, List<object> SubSelectInfos)
        {
            sb.Append(GetValueObject());
        }

        protected override RenderingPattern GetRenderingPattern<PatternSourceType>()
        {
            // Keyed by ONECOLUMNSUBSELECT<object>, so all result types share one pattern per
            // pattern source.
            if (StaticCache<Ctxt<ONECOLUMNSUBSELECT<object>, PatternSourceType>, RenderingPattern>.IsValid)
                return StaticCache<Ctxt<ONECOLUMNSUBSELECT<object>, PatternSourceType>, RenderingPattern>.CachedValue;

            RenderingPattern RP = base.GetRenderingPattern<PatternSourceType>();
            StaticCache<Ctxt<ONECOLUMNSUBSELECT<object>, PatternSourceType>, RenderingPattern>.CachedValue = RP;
            return RP;
        }

        public override ConditionObjects GetCorrespondingEnum()
        {
            return base.GetCorrespondingEnum();
        }
    }
}
