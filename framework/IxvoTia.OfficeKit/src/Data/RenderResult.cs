using System;

namespace IxvoTia.OfficeKit.Data
{
    /// <summary>
    /// Ein gerenderter Filter: der Bedingungstext in der SQL-Art des Renderers, die dabei
    /// gesammelten Parameterwerte und die Beschreibungen der Unterabfragen (SubSelectInfo).
    /// </summary>
    [Serializable]
    public struct RenderResult
    {
        public string RenderedString;
        public object[] Parameters;
        public object[] SubSelectInfos;
    }
}
