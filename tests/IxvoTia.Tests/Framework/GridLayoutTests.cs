using System.Drawing;
using System.Windows.Forms;
using IxvoTia.OfficeKit.Memento;
using IxvoTia.Wo5.GUITools;
using Xunit;

namespace IxvoTia.Tests.Framework
{
	public class GridLayoutTests
	{
		[Fact]
		public void Rasterlayout_übersteht_Speichern_und_Laden_als_Memento()
		{
			var schrift = new Font(SystemFonts.DefaultFont.FontFamily, 9.5f, FontStyle.Bold);
			var layout = new OKGridConfiguration { DefaultRowHeight = OKGrid.RowHeightEnum.Double };
			layout.ColumnConfList.Add(new OKGridColumnConfiguration { Name = "Kunde_Name", DataPropertyName = "Kunde_Name", HeaderText = "Kunde", DisplayIndex = 1, Width = 120, FillWeight = 50f, Visible = true, Font = schrift, BackColor = Color.Yellow, SortOrder = SortOrder.Descending });
			layout.ColumnConfList.Add(new OKGridColumnConfiguration { Name = "ID", DataPropertyName = "Nr", HeaderText = "ID", DisplayIndex = 0, ReadOnly = true });

			var geladen = (OKGridConfiguration)Memento.Deserializer.FromBuffer(layout.SerializeToBuffer());

			Assert.Equal(layout.ToString(), geladen.ToString());
			OKGridColumnConfiguration spalte = geladen.ColumnConfList[0];
			Assert.Equal(new object[] { 50f, true, schrift.Name, 9.5f, FontStyle.Bold, Color.Yellow.ToArgb() },
				new object[] { spalte.FillWeight, spalte.Visible, spalte.Font.Name, spalte.Font.Size, spalte.Font.Style, spalte.BackColor.ToArgb() });
		}
	}
}
