// Stand-in für List & Label 12 (evrilix.ListLabel12): Vorschau. Die Vorschaudatei des Stand-ins ist
// Klartext (siehe ReportOutput); das Dokument druckt ihre Zeilen, das Steuerelement zeigt sie an.
using System;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Windows.Forms;

namespace evrilix.ListLabel12
{
	/// <summary>Eine Vorschaudatei der Engine.</summary>
	public class PreviewFile
	{
		public PreviewFile(string fileName, bool readOnly)
		{
			FileName = fileName;
			ReadOnly = readOnly;
		}

		public string FileName { get; private set; }
		public bool ReadOnly { get; private set; }

		public string[] ReadLines()
		{
			return File.Exists(FileName) ? File.ReadAllLines(FileName) : new string[0];
		}
	}

	/// <summary>Druckt die Zeilen einer Vorschaudatei, so viele je Seite, wie passen.</summary>
	public class ListLabelDocument : PrintDocument
	{
		int NextLine;

		public ListLabelDocument() { }

		public ListLabelDocument(PreviewFile previewFile) { PreviewFile = previewFile; }

		public PreviewFile PreviewFile { get; set; }

		protected override void OnBeginPrint(PrintEventArgs e)
		{
			NextLine = 0;
			base.OnBeginPrint(e);
		}

		protected override void OnPrintPage(PrintPageEventArgs e)
		{
			string[] lines = PreviewFile == null ? new string[0] : PreviewFile.ReadLines();
			using (var font = new Font(FontFamily.GenericMonospace, 9f))
			{
				float y = e.MarginBounds.Top;
				float height = font.GetHeight(e.Graphics);
				while (NextLine < lines.Length && y + height <= e.MarginBounds.Bottom)
				{
					e.Graphics.DrawString(lines[NextLine++], font, Brushes.Black, e.MarginBounds.Left, y);
					y += height;
				}
			}
			e.HasMorePages = NextLine < lines.Length;
			base.OnPrintPage(e);
		}
	}

	/// <summary>Zeigt eine Vorschaudatei als Text.</summary>
	public class ListLabelPreviewControl : TextBox
	{
		string m_FileName = string.Empty;

		public ListLabelPreviewControl()
		{
			Multiline = true;
			ReadOnly = true;
			ScrollBars = ScrollBars.Both;
		}

		public string FileName
		{
			get { return m_FileName; }
			set
			{
				m_FileName = value ?? string.Empty;
				Text = m_FileName.Length > 0 && File.Exists(m_FileName) ? File.ReadAllText(m_FileName) : string.Empty;
			}
		}
	}
}
