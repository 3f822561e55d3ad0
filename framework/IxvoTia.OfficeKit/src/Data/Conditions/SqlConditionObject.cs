/*
 * Turns trees of SqlCondition nodes into text and parameters and into a flat, serializable form.
 * Render looks up a text pattern for the node's ConditionObjects value and the chosen rendering
 * attribute, splits it once into literal text and placeholders, appends the literals and sends
 * each placeholder to RenderingDispatcher, which recurses into the left or right child or the
 * node's value. GetSqlConditionSerialization flattens the tree into SqlConditionObjectInfo entries
 * whose child links are indexes, and BuildObjectTree rebuilds it from them through constructors.
 * AggregateDetailValue and SubSelectInfo handle detail aggregates by collecting helper-column
 * expressions during rendering, which PrepareForSubSelects then attaches to a DataTable.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Text;
using SimmoTech.Utils.Serialization;
using IxvoTia.OfficeKit.Memento;
using IxvoTia.RegularExpression;
using System.Text.RegularExpressions;
using System.Runtime.Serialization;
using IxvoTia.OfficeKit.Data.Conditions.Objects;
using IxvoTia.OfficeKit.Data.Conditions.Compare;
using IxvoTia.OfficeKit.Data.Conditions.Convert;
using IxvoTia.OfficeKit.Data.Conditions.Logic;
using IxvoTia.OfficeKit.Data.Conditions.Math;
using IxvoTia.OfficeKit.Data.Conditions.Sorting;
using IxvoTia.OfficeKit.Data.Conditions;
using System.Data;
using IxvoTia.OfficeKit.ErrorHandling;
using System.Diagnostics;

namespace IxvoTia.OfficeKit.Data.Conditions
{
  /// <summary>
  /// Base class for SqlCondition Stuff
  /// </summary>
  [Serializable]
  abstract public class SqlConditionObject
  {

    /// <summary>
    /// For Binary Operators this Method has to be overridden.
    /// </summary>
    public virtual SqlConditionObject GetLeftSide()
    {
      return null;
    }
    /// <summary>
    /// Serialization walks the tree through this method rather than GetLeftSide, so a node can
    /// expose a different child for serialization than for rendering. AggregateDetailValue does
    /// this and returns its DetailColumn here.
    /// </summary>
    public virtual SqlConditionObject GetObjectTreeLeftSide()
    {
      return GetLeftSide();
    }

    /// <summary>
    /// For Binary Operators this Method has to be overridden.
    /// </summary>
    public virtual SqlConditionObject GetRightSide()
    {
      return null;
    }
    /// <summary>
    /// Serialization counterpart of GetRightSide. SearchObjectTree only asks for it when the left
    /// side is not null.
    /// </summary>
    public virtual SqlConditionObject GetObjectTreeRightSide()
    {
      return GetRightSide();
    }

    /// <summary>
    /// Prepares the SqlCondition including its parameters for a SQL request/command.
    /// The generated Code is appended to the given StringBuilder (sb).
    /// The generated parameters are appended to the given List (parameters).
    /// </summary>
    /// <param name="sb">The generated Code is appended, so the StringBuilder may be not empty.</param>
    /// <param name="parameters">The generated parameters are appended, so the List may be not empty. The parameters are organized in a ObjectArray.</param>
    /// <param name="SubSelectInfos">(advanced) Normally for Detail Aggregate Functions. If this List is not empty, but still empty after Rendering, the SqlCondition is a Calculated Column or substituates on. Otherwise (List is null) the Rendering Routine denies SubSelects.</param>
    /// <returns>the StringBuilder with the generated Code</returns>
    public StringBuilder Render<PatternSourceType>(StringBuilder sb, List<object> parameters, List<object> SubSelectInfos = null) where PatternSourceType : StringRenderingAttribute
    {
      // A null builder renders nothing and returns null instead of throwing.
      if (sb == null)
        return null;
      // Nodes that map to no enum value have no pattern. SqlConditionObjectArray returns None on
      // purpose, so it cannot be rendered directly.
      if (GetCorrespondingEnum() == ConditionObjects.None)
        throw new ArgumentException("Invalid Source for SqlCondition Renderer!");

      RenderingPattern rp = GetRenderingPattern<PatternSourceType>();
      if (rp == null)
        throw new ArgumentException("Invalid PatternSourceType for SqlCondition Renderer!");
      // The split is computed on first use and stored on the shared RenderingPattern, so every
      // node using the same pattern string reuses one parts array.
      if (rp.RenderingParts == null)
      {
        List<KeyValuePair<bool, string>> RenderingParts = new List<KeyValuePair<bool, string>>();
        string Pattern = rp.Pattern;
        Match m;
        int startIndex = 0;
        // Parts alternate literal (false) and placeholder (true). For a pattern "({LS} AND {RS})",
        // where the finder matches {LS} and {RS}, the parts are "(", {LS}, " AND ", {RS}, ")".
        while ((m = PatternParser.Match(Pattern, startIndex)).Success)
        {
          RenderingParts.Add(new KeyValuePair<bool, string>(false, Pattern.Substring(startIndex, m.Index - startIndex)));
          RenderingParts.Add(new KeyValuePair<bool, string>(true, m.Value));

          startIndex = m.Index + m.Length;
        }
        // The text after the last placeholder is always added, even when it is empty.
        RenderingParts.Add(new KeyValuePair<bool, string>(false, Pattern.Substring(startIndex, Pattern.Length - startIndex)));
        rp.RenderingParts = RenderingParts.ToArray();
      }

      foreach (KeyValuePair<bool, string> s in rp.RenderingParts)
        if (s.Key)
          RenderingDispatcher<PatternSourceType>(sb, parameters, s.Value, SubSelectInfos);
        else
          sb.Append(s.Value);

      return sb;
    }
    /// <summary>
    /// Placeholder names are compared with their braces. A token with no matching case appends
    /// nothing here, and subclasses override this method to add tokens such as {SUB}.
    /// </summary>
    protected virtual void RenderingDispatcher<PatternSourceType>(StringBuilder sb, List<object> parameters, string RenderType, List<object> SubSelectInfos = null) where PatternSourceType : StringRenderingAttribute
    {
      switch (RenderType)
      {
        // {IN} renders the left side exactly as {LS} does.
        case "{IN}":
        case "{LS}":
          GetLeftSide().Render<PatternSourceType>(sb, parameters, SubSelectInfos);
          break;
        case "{RS}":
          GetRightSide().Render<PatternSourceType>(sb, parameters, SubSelectInfos);
          break;
        case "{VAL}":
          RenderValue<PatternSourceType>(sb, parameters, SubSelectInfos);
          break;
      }
    }
    /// <summary>
    /// Only nodes whose pattern contains {VAL} reach this method, so such node types must override
    /// it.
    /// </summary>
    protected virtual void RenderValue<PatternSourceType>(StringBuilder sb, List<object> parameters, List<object> SubSelectInfos) where PatternSourceType : StringRenderingAttribute
    {
      throw new Exception($"Pattern für {GetType()} enthält 'VAL' Parameter. Dies ist ungültig!");
    }


    public virtual ConditionObjects GetCorrespondingEnum()
    {
      return GetCorrespondingEnum(this);
    }
    /// <summary>
    /// Walks up from KITGetType, parsing the part of each type name that EnumNameParser matches as
    /// a ConditionObjects name. When parsing throws, it moves to the base type. It stops before a
    /// type whose direct base is SqlConditionObject and returns None when no name matched.
    /// </summary>
    protected static ConditionObjects GetCorrespondingEnum(SqlConditionObject obj)
    {
      Type t = obj.KITGetType();
      ConditionObjects eCO = ConditionObjects.None;
      while (eCO == ConditionObjects.None && t.BaseType != typeof(SqlConditionObject))
        try
        {
          eCO = (ConditionObjects)Enum.Parse(typeof(ConditionObjects), EnumNameParser.Match(t.Name).Value);
        }
        catch
        {
          t = t.BaseType;
        }
      return eCO;
    }

    /// <summary>
    /// The attribute type selects which pattern string belongs to the node's enum value.
    /// RenderingPattern then returns the single shared instance for that string.
    /// </summary>
    protected virtual RenderingPattern GetRenderingPattern<PatternSourceType>() where PatternSourceType : StringRenderingAttribute
    {
      return RenderingPattern.GetRenderingPattern(ConditionObjectProperties.GetRenderingPattern<PatternSourceType>(GetCorrespondingEnum()));
    }
    /// <summary>
    /// Leaf nodes return their payload here. It is stored as Value and later passed back as the
    /// only constructor argument when the tree is rebuilt.
    /// </summary>
    public virtual object GetValueObject()
    {
      return null;
    }

    public override string ToString()
    {
      return ToString<COMMON_RenderingAttribute>();
    }
    /// <summary>
    /// Rendering errors are turned into text, so ToString does not throw for a node that cannot be
    /// rendered.
    /// </summary>
    public string ToString<PatternSourceType>() where PatternSourceType : StringRenderingAttribute
    {
      StringBuilder sb = new StringBuilder();
      List<object> parameters = new List<object>();
      // A non-null list is passed so nodes that need subselects can render. The collected entries
      // are then discarded.
      List<object> SubSelectInfos = new List<object>();
      try
      {
        Render<PatternSourceType>(sb, parameters, SubSelectInfos);
        return sb.ToString();
      }
      catch (Exception ex)
      {
        // For example, a failing node of type AND would produce "AND(source: message)".
        return $"{GetType().Name}({ex.Source}: {ex.Message})";
      }
    }

    /// <summary>
    /// Gibt den Objektbaum als Array zurück.
    /// </summary>
    /// <returns></returns>
    public IOwnedDataSerializable[] GetSqlConditionSerialization()
    {
      // Entries are added in depth-first pre-order, so entry 0 is always the root. BuildObjectTree
      // depends on this.
      List<SqlConditionObjectInfo> TreeInfos = new List<SqlConditionObjectInfo>();
      // Maps each visited node to its entry index, so a node reached twice is stored once and
      // later referenced by index.
      Hashtable AlreadyDoneObjects = new Hashtable();
      SearchObjectTree(this, TreeInfos, AlreadyDoneObjects);

      return TreeInfos.ToArray();
    }
    /// <summary>
    /// Adds an entry for FilterObject, then visits its children and stores their indexes as the
    /// entry's arguments. A null child is recorded as -1.
    /// </summary>
    private static void SearchObjectTree(SqlConditionObject FilterObject, List<SqlConditionObjectInfo> TreeInfos, Hashtable AlreadyDoneObjects)
    {
      int i = TreeInfos.Count;
      SqlConditionObjectInfo FilterInfo = FilterObject.CreateConditionObjectInfo();
      // The node is registered before its children are visited, so a later reference to it
      // resolves to this index.
      AlreadyDoneObjects.Add(FilterObject, i);
      TreeInfos.Add(FilterInfo);
      List<int> SubObjects = new List<int>();
      // Enumerable nodes such as SqlConditionObjectArray store every enumerated item as a child.
      // Left and right sides are not consulted for them.
      if (FilterObject is IEnumerable)
        foreach (object MyObject in FilterObject as IEnumerable)
        {
          SqlConditionObject w = MyObject as SqlConditionObject;
          // Null items are allowed and become -1. Any other non-condition item aborts
          // serialization.
          if ((w == null) && (MyObject != null))
            throw new SerializationException($"Struktur kann nicht serialisiert werden:{Environment.NewLine}{FilterObject.GetType().FullName} enumeriert einen Typ der kein SqlConditionObject ist.");
          SubObjects.Add(SearchObjectTree_Helper(w, TreeInfos, AlreadyDoneObjects));
        }
      else
      {
        {
          SqlConditionObject LeftSideObject = FilterObject.GetObjectTreeLeftSide();
          if (LeftSideObject != null)
          {
            SubObjects.Add(SearchObjectTree_Helper(LeftSideObject, TreeInfos, AlreadyDoneObjects));
            // The right side is only recorded when a left side exists, so a node with only a right
            // side serializes with no arguments.
            if (FilterObject.GetObjectTreeRightSide() is SqlConditionObject RightSideObject)
              SubObjects.Add(SearchObjectTree_Helper(RightSideObject, TreeInfos, AlreadyDoneObjects));
          }
        }
      }

      // The argument order here must match the parameter order of the constructor BuildObjectTree
      // calls for this type.
      FilterInfo.SqlConditionObjectArgs = SubObjects.ToArray();
    }
    /// <summary>
    /// Every type lookup for enum mapping and serialization goes through this method, so a subclass
    /// can report a different type than its runtime type.
    /// </summary>
    protected virtual Type KITGetType()
    {
      return GetType();
    }
    /// <summary>
    /// Prefers the compact numeric type id. When the enum value is unusable, SqlObjectTypeIndex
    /// gives -1 and the full type name is stored instead.
    /// </summary>
    protected virtual SqlConditionObjectInfo CreateConditionObjectInfo()
    {
      int index = SqlConditionObjectInfo.SqlObjectTypeIndex(GetCorrespondingEnum(), GetGenericTypeParameter());
      if (index < 0)
        return new SqlConditionObjectInfo(KITGetType().FullName, GetValueObject());
      return new SqlConditionObjectInfo(index, GetValueObject());
    }
    /// <summary>
    /// Only the first generic argument counts. It must be one of the DataTypes, or
    /// SqlObjectTypeIndex throws.
    /// </summary>
    protected virtual Type GetGenericTypeParameter()
    {
      Type t = KITGetType();
      return t.IsGenericType ?
        t.GetGenericArguments()[0] :
        null;
    }
    /// <summary>
    /// Returns the entry index for SCO. It reuses an existing index, returns -1 for null, and
    /// otherwise serializes SCO at the next free index.
    /// </summary>
    private static int SearchObjectTree_Helper(SqlConditionObject SCO, List<SqlConditionObjectInfo> TreeInfos, Hashtable AlreadyDoneObjects)
    {
      if (SCO == null)
        return -1;

      if (AlreadyDoneObjects[SCO] is int i2)
        return i2;

      int i3 = TreeInfos.Count;
      SearchObjectTree(SCO, TreeInfos, AlreadyDoneObjects);
      return i3;
    }

    /// <summary>
    /// Gibt den zurückgewonnenen Objektbaum zurück.
    /// </summary>
    /// <returns>Objektbaum.</returns>
    public static SqlConditionObject BuildObjectTree(IOwnedDataSerializable[] SerializationInfos)
    {
      // The array's runtime type must be SqlConditionObjectInfo[]. An array of the interface type
      // holding the same entries is rejected.
      if (!(SerializationInfos is SqlConditionObjectInfo[] TreeInfos))
        throw new SerializationException("Deserialisierung von Sql Bedingung fehlgeschlagen!");

      // Memo indexed like the entries, so an entry referenced several times is constructed only
      // once and shared.
      SqlConditionObject[] AlreadyCreatedObjects = new SqlConditionObject[TreeInfos.Length];

      return GetSqlConditionObject(0, TreeInfos, AlreadyCreatedObjects);
    }

    private static SqlConditionObject GetSqlConditionObject(int ObjectIndex, SqlConditionObjectInfo[] FilterTreeInfos, SqlConditionObject[] AlreadyCreatedObjects)
    {
      // -1 marks a null child and becomes a null constructor argument.
      if (ObjectIndex == -1)
        return null;

      SqlConditionObject MyObject = AlreadyCreatedObjects[ObjectIndex];

      if (MyObject != null)
        return MyObject;

      SqlConditionObjectInfo TypeInfo = FilterTreeInfos[ObjectIndex];

      Type t = TypeInfo.GetSerializedType();

      // An entry with no arguments is treated as a leaf and built from its Value. A node whose
      // children were all absent also ends up here.
      if (TypeInfo.SqlConditionObjectArgs.Length == 0)
        MyObject = (SqlConditionObject)Activator.CreateInstance(t, new object[] { TypeInfo.Value });
      else
      {
        SqlConditionObject[] arSqlConditionObject = new SqlConditionObject[TypeInfo.SqlConditionObjectArgs.Length];

        for (int i = 0; i < arSqlConditionObject.Length; i++)
          arSqlConditionObject[i] = GetSqlConditionObject(TypeInfo.SqlConditionObjectArgs[i], FilterTreeInfos, AlreadyCreatedObjects);

        // The rebuilt children are passed positionally, so the type needs a public constructor
        // taking them in serialization order.
        MyObject = (SqlConditionObject)Activator.CreateInstance(t, arSqlConditionObject);
      }
      AlreadyCreatedObjects[ObjectIndex] = MyObject;
      return MyObject;
    }


    /// <summary>
    /// Lets SerializationWriter and SerializationReader handle any SqlConditionObject subclass by
    /// writing its flattened entry array and rebuilding the tree on read.
    /// </summary>
    internal class SerializationTypeSurrogate : IFastSerializationTypeSurrogate
    {
      public bool SupportsType(Type type)
      {
        return type.IsSubclassOf(typeof(SqlConditionObject));
      }

      public void Serialize(SerializationWriter writer, object value)
      {
        writer.WriteOptimized(((SqlConditionObject)value).GetSqlConditionSerialization());
      }

      public object Deserialize(SerializationReader reader, Type type)
      {
        // The reader is asked for a SqlConditionObjectInfo-typed array, which satisfies the
        // runtime array check in BuildObjectTree.
        return BuildObjectTree((IOwnedDataSerializable[])(object)reader.ReadOptimizedObjectArray(typeof(SqlConditionObjectInfo)));
      }
    }

    /// <summary>
    /// One instance per distinct pattern string, so the parsed parts stored on it are shared by all
    /// nodes and attribute types with that text.
    /// </summary>
    protected sealed class RenderingPattern
    {
      static private Dictionary<string, RenderingPattern> UniquePatterns = new Dictionary<string, RenderingPattern>();

      public static RenderingPattern GetRenderingPattern(string Pattern)
      {
        if (Pattern == null)
          return null;
        // Gerendert wird auch aus Hintergrund-Threads (Aktualisierung, Suche): das Wörterbuch nur unter Sperre.
        lock (UniquePatterns)
        {
          // Lookup and insert happen under the same lock, so two threads asking for a new pattern
          // get the same instance.
          if (!UniquePatterns.TryGetValue(Pattern, out RenderingPattern theOne))
          {
            theOne = new RenderingPattern(Pattern);
            UniquePatterns.Add(Pattern, theOne);
          }
          return theOne;
        }
      }

      public readonly string Pattern;
      /// <summary>
      /// Null until the first Render with this pattern fills it. Render assigns it outside the
      /// dictionary lock.
      /// </summary>
      public KeyValuePair<bool, string>[] RenderingParts;

      private RenderingPattern(string Pattern)
      {
        this.Pattern = Pattern;
      }
    }

    static private readonly Regex PatternParser = new SqlConditionPatternFinder();
    static private readonly Regex EnumNameParser = new EnumNameParser();

    [Serializable]
    protected sealed class SqlConditionObjectInfo : IOwnedDataSerializableAndRecreatable, ISerializationDataNesting
    {
      /// <summary>
      /// The position in this array is the low four bits of a type id, so entries must keep their
      /// order. The twelve entries fit in four bits.
      /// </summary>
      static private Type[] DataTypes = new Type[]
      {
        typeof(string), typeof(DateTime), typeof(DateOffset), typeof(DateOffsetExtra),
        typeof(byte[]), typeof(Int32), typeof(Single), typeof(Double), typeof(Decimal),
        typeof(eBit), typeof(eBool), typeof(bool)
      };

      static private object SyncLock = new object();
      /// <summary>
      /// The entry at position n-1 is the node type for ConditionObjects value n, as
      /// GetSerializedType decodes it. Order must follow the enum.
      /// </summary>
      static private Type[] TypesSource = new Type[]
      {
        typeof(DBFIELD<>), typeof(DBTABLE), typeof(FULLYQUALIFIEDFIELD<>), typeof(LITERAL<>),
        typeof(RELATIVEDATELITERAL), typeof(BOOL), typeof(BIT), typeof(PARAMETER<>), typeof(NOT),
        typeof(AND), typeof(ALL), typeof(ALL_ListPart), typeof(OR), typeof(ANY), typeof(ANY_ListPart), typeof(XOR), typeof(EQUAL<>), typeof(NOTEQUAL<>), typeof(LESS<>), typeof(LESSOREQUAL<>), typeof(MORE<>), typeof(MOREOREQUAL<>), typeof(IN<>), typeof(INRANGE<>), typeof(COLONSEPERATED_ListPart<>), typeof(LIKE), typeof(NOTLIKE), typeof(ISNULL<>), typeof(NOTNULL<>), typeof(DATE_EQUAL<>), typeof(DATE_NOTEQUAL<>), typeof(DATE_LESS<>), typeof(DATE_LESSOREQUAL<>), typeof(DATE_MORE<>), typeof(DATE_MOREOREQUAL<>), typeof(ADD<>), typeof(SUB<>), typeof(MUL<>), typeof(DIV<>), typeof(MOD<>), typeof(TOSTRING<>), typeof(SORT), typeof(SORT_ListPart), typeof(ASC<>), typeof(DESC<>), typeof(DtlSUM<>), typeof(DtlAVG<>), typeof(DtlVAR<>), typeof(DtlMIN<>), typeof(DtlMAX<>), typeof(DtlCOUNT<>), typeof(DtlALL<>), typeof(DtlCONTAINS<>), typeof(RELATION<>), typeof(RELATEDFIELD<>), typeof(ONECOLUMNSUBSELECT<>), typeof(FROM_TABLEINFO<>) };
      /// <summary>
      /// Lazily built table: one row per TypesSource entry and one column per DataTypes index.
      /// Missing combinations stay null.
      /// </summary>
      static private Type[][] _Types;

      public string TreeNodeName;
      public int[] SqlConditionObjectArgs;
      public object Value;
      /// <summary>
      /// Zero means the type is given by TreeNodeName instead.
      /// </summary>
      private int TypeID;

      public SqlConditionObjectInfo() 
      { }

      public SqlConditionObjectInfo(string TreeNodeName, object Value) :this()
      {
        this.TreeNodeName = TreeNodeName;
        this.Value = Value;
        this.SqlConditionObjectArgs = new int[0];
      }
      public SqlConditionObjectInfo(int TypeID, object value) :this()
      {
        this.TypeID = TypeID;
        this.Value = value;
        this.SqlConditionObjectArgs = new int[0];
      }

      /// <summary>
      /// TypeID is written only when no name is present, and DeserializeOwnedData reads in exactly
      /// this order.
      /// </summary>
      public void SerializeOwnedData(SerializationWriter writer, object context)
      {
        writer.WriteOptimized(TreeNodeName);
        if (TreeNodeName == null)
          writer.WriteOptimized(TypeID);
        writer.WriteOptimized(SqlConditionObjectArgs);
        writer.WriteObject(Value);
      }

      public void DeserializeOwnedData(SerializationReader reader, object context)
      {
        TreeNodeName = reader.ReadOptimizedString();
        if (TreeNodeName == null)
          TypeID = reader.ReadOptimizedInt32();
        SqlConditionObjectArgs = reader.ReadOptimizedInt32Array();
        Value = reader.ReadObject();
      }

      static private int GetDataTypeIndex(Type DataType) =>
        Array.FindIndex(SqlConditionObjectInfo.DataTypes, a => a == DataType);

      /// <summary>
      /// Packs the enum value in the upper bits and the data type index in the low four bits. For
      /// example, enum value 3 with Int32 (index 5) gives 3 &lt;&lt; 4 + 5 = 53. Non-generic nodes
      /// get index 0.
      /// </summary>
      internal static int SqlObjectTypeIndex(ConditionObjects CorrespondingEnum, Type DataType)
      {
        if ((CorrespondingEnum == ConditionObjects.None) || (!Enum.IsDefined(typeof(ConditionObjects), CorrespondingEnum)))
          return -1;
        int i = ((int)CorrespondingEnum) << 4;
        if (DataType != null)
        {
          int j = GetDataTypeIndex(DataType);
          // A generic node over a type missing from DataTypes cannot be serialized at all, not
          // even by name.
          if (j < 0)
            throw new Exception($"Missing DataType for SqlCondition Serializing; {DataType.FullName}");
          i += j;
        }
        return i;
      }

      static private Type[][] Types
      {
        get
        {
          // Double-checked initialization: the table is built once under SyncLock and published
          // only when complete.
          if (_Types == null)
            lock (SyncLock)
              if (_Types == null)
              {
                Type[][] types = new Type[TypesSource.Length][];
                for (int i = 0; i < TypesSource.Length; i++)
                {
                  Type t = TypesSource[i];
                  if (t != null)
                    if (t.IsGenericTypeDefinition)
                    {
                      Type[] a = t.GetGenericArguments();
                      // The table column is the data type index, so only single-parameter generic
                      // definitions fit this scheme.
                      if (a.Length != 1)
                        throw new InvalidExpressionException("A generic SqlConditionObject Instance must have exactly one Generic Parameter: " + t.Name);
                      // A data type gets a closed generic type only if it is assignable to each
                      // type constraint of the parameter. Otherwise its slot stays null.
                      Type[] b = a[0].GetGenericParameterConstraints();
                      types[i] = new Type[DataTypes.Length];
                      for (int j = 0; j < DataTypes.Length; j++)
                      {
                        bool IsValid = true;
                        Type othert = DataTypes[j];
                        foreach (Type t2 in b)
                          if (!t2.IsAssignableFrom(othert))
                            IsValid = false;
                        if (IsValid)
                          types[i][j] = t.MakeGenericType(othert);
                      }
                    }
                    else
                      types[i] = new Type[] { t };
                }
                _Types = types;
              }
          return _Types;
        }
      }

      /// <summary>
      /// Reverses SqlObjectTypeIndex. With TypeID 53, the row is (53 &gt;&gt; 4) - 1 = 2 and the
      /// column is 53 &amp; 15 = 5. Named types are looked up in this assembly by full name.
      /// </summary>
      internal Type GetSerializedType()
      {
        if (TypeID == 0)
          return typeof(SqlConditionObject).Assembly.GetType(TreeNodeName);
        int i = TypeID;
        int i2 = (i >> 4) - 1;
        int i3 = i & 15;
        return Types[i2][i3];
      }

      #region ISerializationDataNesdting Member

      /// <summary>
      /// The entry exposes no accessor data of its own to the memento system. Only Value is
      /// reported, as nested data.
      /// </summary>
      public IEnumerable<Memento.Memento.Accessor> GetInternalData()
      {
        yield break;
      }

      public IEnumerable<NestedDataGetter> GetNestedData()
      {
        yield return new NestedDataGetter(() => Value);
      }

      #endregion
    }
  }

  /// <summary>
  /// Makes a condition tree usable with .NET ISerializable serialization by storing it as one byte
  /// array produced by the fast serializer, under the key "_".
  /// </summary>
  [Serializable]
  public sealed class WrappedSqlConditionObject : ISerializable
  {
    private SqlConditionObject sqlConditionObject;

    public static implicit operator SqlConditionObject(WrappedSqlConditionObject wrappedSqlConditionObject)
    {
      return wrappedSqlConditionObject.SqlConditionObject;
    }

    /// <summary>
    /// Converting null throws ArgumentNullException, because the constructor rejects null.
    /// </summary>
    public static implicit operator WrappedSqlConditionObject(SqlConditionObject sqlConditionObject)
    {
      return new WrappedSqlConditionObject(sqlConditionObject);
    }

    public WrappedSqlConditionObject(SqlConditionObject sqlConditionObject)
    {
      if (sqlConditionObject == null)
        throw new ArgumentNullException(nameof(sqlConditionObject));
      this.sqlConditionObject = sqlConditionObject;
    }

    public SqlConditionObject SqlConditionObject => sqlConditionObject;

    /// <summary>
    /// Deserialization constructor. The read goes through the registered type surrogate when one is
    /// active for SqlConditionObject subclasses.
    /// </summary>
    private WrappedSqlConditionObject(SerializationInfo info, StreamingContext context)
    {
      using (var SR = new SerializationReader((byte[])info.GetValue("_", typeof(byte[]))))
        sqlConditionObject = (SqlConditionObject)SR.ReadObject();
    }

    public void GetObjectData(SerializationInfo info, StreamingContext context)
    {
      using (var SW = new SerializationWriter())
      {
        SW.WriteObject(sqlConditionObject);
        info.AddValue("_", SW.ToArray());
      }
    }
  }

  /// <summary>
  /// Base class for Generic SqlCondition Stuff, adds typed convenience methods
  /// </summary>
  [Serializable]
  abstract public class SqlConditionObject<ResultType> : SqlConditionObject
  {
    /// <summary>
    /// A typed null. IsNullOrTRUE and IsNullOrFALSE both treat null as a match.
    /// </summary>
    static public SqlConditionObject<ResultType> Empty => null;
    /// <summary>
    /// Uses Equals, so any object whose Equals reports equality with TRUE_BOOL counts as TRUE.
    /// </summary>
    static public bool IsNullOrTRUE(SqlConditionObject sqlConditionObject)
    {
      return sqlConditionObject == null || sqlConditionObject.Equals(CONST_LITERAL.TRUE_BOOL);
    }
    /// <summary>
    /// Uses ReferenceEquals, so only the FALSE_BOOL instance itself counts as FALSE.
    /// </summary>
    static public bool IsNullOrFALSE(SqlConditionObject sqlConditionObject)
    {
      return sqlConditionObject == null || ReferenceEquals(sqlConditionObject, CONST_LITERAL.FALSE_BOOL);
    }
  }

  /// <summary>
  /// Holds a list of typed items. Serialization sees it as IEnumerable and stores each item as a
  /// child.
  /// </summary>
  [Serializable]
  public sealed class SqlConditionObjectArray<ArrayType> : SqlConditionObject<ArrayType[]>, IEnumerable
  {
    private SqlConditionObject<ArrayType>[] objects;

    public SqlConditionObjectArray(params SqlConditionObject<ArrayType>[] ArrayItems)
    {
      objects = ArrayItems;
    }
    /// <summary>
    /// Each raw value is wrapped in its own LITERAL node.
    /// </summary>
    public SqlConditionObjectArray(params ArrayType[] ArrayItemLiterals)
    {
      objects = ArrayItemLiterals.Select(l => new LITERAL<ArrayType>(l)).ToArray();
    }

    #region IEnumerable Member

    IEnumerator IEnumerable.GetEnumerator()
    {
      return objects.GetEnumerator();
    }

    #endregion

    /// <summary>
    /// None stops direct rendering and makes serialization store this type by full name instead of
    /// a numeric id.
    /// </summary>
    public override ConditionObjects GetCorrespondingEnum()
    {
      return ConditionObjects.None;
    }
  }

  /// <summary>
  /// Adds strongly typed parameter (InputType)
  /// </summary>
  [Serializable]
  abstract public class SqlConditionObject<ResultType, InputType> : SqlConditionObject<ResultType>
    where InputType : SqlConditionObject
  { }

  [Serializable]
  abstract public class SqlConditionObject<ResultType, LeftInputType, RightInputType> : SqlConditionObject<ResultType>
    where LeftInputType : SqlConditionObject
    where RightInputType : SqlConditionObject
  { }

  /// <summary>
  /// Defines Sql Functions
  /// </summary>
  [Serializable]
  public class SqlFunction<ResultType> : SqlConditionObject<ResultType>
  { }
  [Serializable]
  public class SqlFunction<ResultType, InputType> : SqlConditionObject<ResultType, SqlConditionObject<InputType>>
  { }
  [Serializable]
  public class SqlFunction<ResultType, LeftInputType, RightInputType> : SqlConditionObject<ResultType, SqlConditionObject<LeftInputType>, SqlConditionObject<RightInputType>>
  {
  }

  /// <summary>
  /// Collects one detail-aggregate helper column: where it lives, its type and the expression
  /// rendered into sub_sb. PrepareForSubSelects applies it to a DataTable.
  /// </summary>
  public sealed class SubSelectInfo
  {
    public IRELATEDFIELD HelperColumn { get; internal set; }
    public Type HelperColumnType { get; internal set; }
    public StringBuilder sub_sb { get; internal set; }
    public Type Sub_sb_Type { get; internal set; }
    public List<object> SubSelectInfos { get; internal set; }

    public string DetailRelation => HelperColumn.Relation.RelationName;
    public string HelperColumnName => HelperColumn.ColumnName;
    public string DetailTableName => HelperColumn.TableName;

    /// <summary>
    /// Returns false when MainTable has no child relation with DetailRelation's name. Otherwise it
    /// creates the helper column in the child table, or updates it, and returns true.
    /// </summary>
    public bool PrepareForSubSelects(DataTable MainTable)
    {
      bool r = false;
      try
      {
        DataRelation rel = MainTable.ChildRelations[DetailRelation];
        if (rel != null)
        {
          DataTable DetailTable = rel.ChildTable;
          DataColumn HelperColumn = DetailTable.Columns[HelperColumnName];
          // When the rendered type differs from the column type, the expression is wrapped in a
          // DataColumn CONVERT. For example, "Count(x)" becomes "CONVERT(Count(x),
          // 'System.Int32')". The Insert and Append calls change sub_sb itself.
          string ExprAgg = Sub_sb_Type == HelperColumnType
            ? sub_sb.ToString() : sub_sb.Insert(0, "CONVERT(").Append(", '").Append(HelperColumnType.ToString()).Append("')").ToString();
          // A missing column is added as an expression column in one step.
          if (HelperColumn == null)
            HelperColumn = DetailTable.Columns.Add(HelperColumnName, HelperColumnType, ExprAgg);
          else
          {
            // The expression is cleared before the type changes. Because ExprAgg then differs from
            // the column's expression, the next check assigns it again.
            if (HelperColumn.DataType != HelperColumnType)
            {
              HelperColumn.Expression = null;
              HelperColumn.DataType = HelperColumnType;
            }
            if (!ExprAgg.Equals(HelperColumn.Expression))
              HelperColumn.Expression = ExprAgg;
          }
          r = true;
        }
      }
      catch (Exception ex)
      {
        // The error is only logged here. The original exception still reaches the caller.
        Trace.TraceError(ex.GetDebugInfo());
        throw;
      }
      return r;
    }
  }

  /// <summary>
  /// Base for aggregates over a related detail column. During rendering it adds a SubSelectInfo to
  /// the caller's list and writes the aggregate text into that entry's own builder.
  /// </summary>
  [Serializable]
  abstract public class AggregateDetailValue<ResultType, DetailType> : SqlFunction<ResultType, DetailType>
  {
    protected AggregateDetailValue(RELATEDFIELD<DetailType> DetailColumn)
    {
      this.DetailColumn = DetailColumn;
    }
    /// <summary>
    /// Type that SubRender produces. When it differs from DetailType, PrepareForSubSelects adds a
    /// CONVERT.
    /// </summary>
    protected virtual Type GetSubType()
    {
      return typeof(DetailType);
    }

    public string DetailRelationName => DetailColumn.Relation.RelationName;
    public RELATEDFIELD<DetailType> DetailColumn { get; private set; }

    protected override void RenderingDispatcher<PatternSourceType>(StringBuilder sb, List<object> parameters, string RenderType, List<object> SubSelectInfos = null)
    {
      switch (RenderType)
      {
        // {SUB} needs a collecting list. Passing null to Render is how a caller forbids
        // subselects.
        case "{SUB}":
          if (SubSelectInfos == null)
            throw new ArgumentException("Die SqlCondition benötigt Subselects, daher darf der Parameter SubSelectInfos nicht leer bleiben.");
          var sqli = new SubSelectInfo()
          {
            HelperColumn = DetailColumn,
            HelperColumnType = typeof(DetailType),
            Sub_sb_Type = GetSubType(),
            SubSelectInfos = new List<object>(),
            sub_sb = new StringBuilder()
          };
          // The entry is added before SubRender runs, so entries for nested subselects go into
          // sqli.SubSelectInfos, not into the outer list.
          SubSelectInfos.Add(sqli);
          SubRender<PatternSourceType>(sqli.sub_sb, parameters, sqli.SubSelectInfos);
          break;
        default:
          base.RenderingDispatcher<PatternSourceType>(sb, parameters, RenderType, SubSelectInfos);
          break;
      }
    }
    /// <summary>
    /// The default writes nothing. Concrete aggregates override it to produce the expression stored
    /// in the helper column.
    /// </summary>
    protected virtual void SubRender<T1>(StringBuilder stringBuilder, List<object> parameters, List<object> list) where T1 : StringRenderingAttribute
    {}
    /// <summary>
    /// The detail column is the only child seen by serialization, so the rebuilt node receives it
    /// as its single constructor argument.
    /// </summary>
    public override SqlConditionObject GetObjectTreeLeftSide()
    {
      return DetailColumn;
    }

    protected override void RenderValue<PatternSourceType>(StringBuilder sb, List<object> parameters, List<object> SubSelectInfos)
    {
      // Only DataColumn expressions are supported: the text CHILD(relation).[column] refers to the
      // column in the related child rows.
      if (typeof(PatternSourceType) == typeof(EXPRESSION_RenderingAttribute))
        sb.Append("CHILD(")
          .Append(DetailRelationName)
          .Append(").[")
          .Append(DetailColumn.ColumnName)
          .Append(']');
      else
        throw new NotImplementedException("SubSelects for DataBase are not yet supported!");
      return;
    }
  }
}
