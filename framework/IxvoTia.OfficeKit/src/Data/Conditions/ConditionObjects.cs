namespace IxvoTia.OfficeKit.Data.Conditions
{
    /// <summary>
    /// Die Arten der Bedingungsobjekte mit ihren Mustern je Dialekt. Der Name eines Elements ist der
    /// Klassenname ohne generische Stelligkeit (EQUAL`1 -> EQUAL).
    /// Wert n steht für TypesSource[n-1] in SqlConditionObjectInfo: Reihenfolge nie ändern, sonst
    /// ändern gespeicherte Filter ihre Bedeutung.
    /// Platzhalter: {LS}/{RS} linke/rechte Seite, {IN} einziger Eingang, {VAL} Wert des Objekts,
    /// {SUB} Unterausdruck für Detail-Aggregate, {AL}/{AR}/{JL}/{JR} Aliase und Join-Felder.
    /// Die Suche nach einem Muster findet auch Attribute abgeleiteter Dialekte, daher trägt ein
    /// Element entweder nur COMMON oder nur die Geschwister WHERE und EXPRESSION.
    /// </summary>
    public enum ConditionObjects
    {
        None = 0,

        [COMMON_Rendering("{VAL}")]
        DBFIELD = 1,
        [COMMON_Rendering("{VAL}")]
        DBTABLE = 2,
        [WHERE_Rendering("{LS}.{RS}")]
        [EXPRESSION_Rendering("{RS}")]
        FULLYQUALIFIEDFIELD = 3,
        [COMMON_Rendering("{VAL}")]
        LITERAL = 4,
        [COMMON_Rendering("{VAL}")]
        RELATIVEDATELITERAL = 5,
        [COMMON_Rendering("{VAL}")]
        BOOL = 6,
        [COMMON_Rendering("{VAL}")]
        BIT = 7,
        [COMMON_Rendering("{VAL}")]
        PARAMETER = 8,

        [COMMON_Rendering("(NOT {IN})")]
        NOT = 9,
        [COMMON_Rendering("({LS} AND {RS})")]
        AND = 10,
        [COMMON_Rendering("{VAL}")]
        ALL = 11,
        [COMMON_Rendering("({LS} AND {RS})")]
        ALL_ListPart = 12,
        [COMMON_Rendering("({LS} OR {RS})")]
        OR = 13,
        [COMMON_Rendering("{VAL}")]
        ANY = 14,
        [COMMON_Rendering("({LS} OR {RS})")]
        ANY_ListPart = 15,
        [COMMON_Rendering("(({LS} OR {RS}) AND NOT ({LS} AND {RS}))")]
        XOR = 16,

        [COMMON_Rendering("({LS} = {RS})")]
        EQUAL = 17,
        // Die NOT-Abkömmlinge teilen sich das Muster von NOT (NOT speichert es für alle).
        [COMMON_Rendering("(NOT {IN})")]
        NOTEQUAL = 18,
        [COMMON_Rendering("({LS} < {RS})")]
        LESS = 19,
        [COMMON_Rendering("({LS} <= {RS})")]
        LESSOREQUAL = 20,
        [COMMON_Rendering("({LS} > {RS})")]
        MORE = 21,
        [COMMON_Rendering("({LS} >= {RS})")]
        MOREOREQUAL = 22,
        [COMMON_Rendering("({LS} IN ({RS}))")]
        IN = 23,
        [COMMON_Rendering("({LS} IN ({RS}))")]
        INRANGE = 24,
        [COMMON_Rendering("{LS}, {RS}")]
        COLONSEPERATED_ListPart = 25,
        [COMMON_Rendering("({LS} LIKE {RS})")]
        LIKE = 26,
        [COMMON_Rendering("(NOT {IN})")]
        NOTLIKE = 27,
        [COMMON_Rendering("({IN} IS NULL)")]
        ISNULL = 28,
        [COMMON_Rendering("(NOT {IN})")]
        NOTNULL = 29,

        [COMMON_Rendering("({LS} = {RS})")]
        DATE_EQUAL = 30,
        [COMMON_Rendering("(NOT {IN})")]
        DATE_NOTEQUAL = 31,
        [COMMON_Rendering("({LS} < {RS})")]
        DATE_LESS = 32,
        [COMMON_Rendering("({LS} <= {RS})")]
        DATE_LESSOREQUAL = 33,
        [COMMON_Rendering("({LS} > {RS})")]
        DATE_MORE = 34,
        [COMMON_Rendering("({LS} >= {RS})")]
        DATE_MOREOREQUAL = 35,

        [COMMON_Rendering("({LS} + {RS})")]
        ADD = 36,
        [COMMON_Rendering("({LS} - {RS})")]
        SUB = 37,
        [COMMON_Rendering("({LS} * {RS})")]
        MUL = 38,
        [COMMON_Rendering("({LS} / {RS})")]
        DIV = 39,
        [COMMON_Rendering("({LS} % {RS})")]
        MOD = 40,
        [WHERE_Rendering("CONVERT(nvarchar(max), {IN})")]
        [EXPRESSION_Rendering("CONVERT({IN}, 'System.String')")]
        TOSTRING = 41,

        [COMMON_Rendering("{VAL}")]
        SORT = 42,
        [COMMON_Rendering("{LS}, {RS}")]
        SORT_ListPart = 43,
        [COMMON_Rendering("{VAL}")]
        ASC = 44,
        [COMMON_Rendering("{VAL}")]
        DESC = 45,

        // Detail-Aggregate gibt es nur in DataTable-Ausdrücken ({VAL} = CHILD(Relation).[Feld]).
        [COMMON_Rendering("SUM({VAL})")]
        DtlSUM = 46,
        [COMMON_Rendering("AVG({VAL})")]
        DtlAVG = 47,
        [COMMON_Rendering("VAR({VAL})")]
        DtlVAR = 48,
        [COMMON_Rendering("MIN({VAL})")]
        DtlMIN = 49,
        [COMMON_Rendering("MAX({VAL})")]
        DtlMAX = 50,
        [COMMON_Rendering("COUNT({VAL})")]
        DtlCOUNT = 51,
        // Alle Detailzeilen erfüllen die Bedingung (auch: keine Detailzeile).
        [COMMON_Rendering("({SUB}ISNULL(MIN({VAL}), 1) = 1)")]
        DtlALL = 52,
        // Mindestens eine Detailzeile erfüllt die Bedingung.
        [COMMON_Rendering("({SUB}ISNULL(MAX({VAL}), 0) = 1)")]
        DtlCONTAINS = 53,

        [COMMON_Rendering("({LS} = {RS})")]
        RELATION = 54,
        [COMMON_Rendering("{RS}")]
        RELATEDFIELD = 55,
        [COMMON_Rendering("(SELECT {LS} FROM {VAL} WHERE {RS})")]
        ONECOLUMNSUBSELECT = 56,
        [COMMON_Rendering("({LS} AS {AL} INNER JOIN {RS} AS {AR} ON {AL}.{JL} = {AR}.{JR})")]
        FROM_TABLEINFO = 57,
    }
}
