// Stand-in für List & Label ab Version 20 (evrilix.Reporting): die Aufzählungen, die der gemeinsame
// Code von 008 nennt (die Druckadapter-Generation ab 20 selbst wird nicht gebaut, siehe README).
// Die Projektarten zählen wie in evrilix.ListLabel12, weil 008 sie über Zahlen umwandelt.
namespace evrilix.Reporting
{
	public enum LlProject { Label = 1, List = 2, Card = 3 }

	public enum LlPrintMode { Print = 0, Preview = 1, Export = 2, Design = 5, PrintDialog = 8 }
}
