namespace IxvoTia.OfficeKit.Data.Conditions
{
    using System.Collections.Generic;
    using System.Text;

    /// <summary>
    /// Eine Sortierung, die sich auch umgekehrt darstellen kann (ASC wird DESC und umgekehrt), etwa
    /// für das Blättern rückwärts.
    /// </summary>
    public interface IRenderInverted
    {
        StringBuilder RenderInverted<Renderer>(StringBuilder sb, List<object> Parameters, List<object> SubSelectInfos = null)
            where Renderer : StringRenderingAttribute;
    }
}
