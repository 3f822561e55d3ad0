/*
 * Copies the color, orientation, paper size, paper source and resolution of a Win32 DEVMODE onto a
 * PageSettings through SetHdevmode. A field is taken only when its bit in dmFields is set. The
 * three lookup helpers search the printer's own lists for a match. When none fits, they build a
 * new object from the raw DEVMODE values.
 */
using evrilix.Reporting;
using System;
using System.Drawing.Printing;

namespace IxvoTia.Wo5.PrintManager
{
    [Serializable]
    public static class PageSettingsHelpers
    {
        /// <summary>
        /// Example of the custom fallback: a dmPaperWidth of 2100 tenths of a millimetre (210 mm)
        /// converts to about 827 hundredths of an inch.
        /// </summary>
        private static PaperSize PaperSizeFromMode(this PageSettings page, DEVMODE mode)
        {
            var sizes = page.PrinterSettings.PaperSizes;
            // A listed size is found only by its raw kind. Without the flag or a match, the size
            // is built from dmPaperWidth and dmPaperLength.
            if ((mode.dmFields & (int)DM.PaperSize) == (int)DM.PaperSize)
            {
                foreach (PaperSize size in sizes)
                {
                    if (size.RawKind == mode.dmPaperSize)
                    {
                        return size;
                    }
                }
            }
            // unknown means custom paper size
            return new PaperSize("custom",
                PrinterUnitConvert.Convert(mode.dmPaperWidth, PrinterUnit.TenthsOfAMillimeter, PrinterUnit.Display),
                PrinterUnitConvert.Convert(mode.dmPaperLength, PrinterUnit.TenthsOfAMillimeter, PrinterUnit.Display));
        }

        private static PaperSource PaperSourceFromMode(this PageSettings page, DEVMODE mode)
        {
            var sources = page.PrinterSettings.PaperSources;
            // A source matches only when the flag is set and its raw kind, taken as Int16, equals
            // dmDefaultSource. Otherwise a source named unknown is returned.
            if ((mode.dmFields & (int)DM.DefaultSource) == (int)DM.DefaultSource)
            {
                foreach (PaperSource source in sources)
                {
                    if ((Int16)source.RawKind == mode.dmDefaultSource)
                    {
                        return source;
                    }
                }
            }
            // default unknown paper source
            return new PaperSource { SourceName = "unknown" };
        }
        private static PrinterResolution PrinterResolutionFromMode(this PageSettings page, DEVMODE mode)
        {
            // With a non-negative quality and both the print quality and Y resolution flags set,
            // only an exact X and Y match counts, for example 600 by 600. Otherwise the quality is
            // compared with the resolution kind, so a value of -4 finds the entry of kind High.
            foreach (PrinterResolution resolution in page.PrinterSettings.PrinterResolutions)
            {
                // virtual printers with custom DPI need special treatment
                if (mode.dmPrintQuality >= 0 && (mode.dmFields & (int)DM.PrintQuality) == (int)DM.PrintQuality &&
                    (mode.dmFields & (int)DM.YResolution) == (int)DM.YResolution)
                {
                    // continue skips the kind comparison below, so in this case a match by kind
                    // never returns.
                    if (!(resolution.X == mode.dmPrintQuality && resolution.Y == mode.dmYResolution)) continue;
                    return resolution;
                }
                if ((mode.dmFields & (int)DM.PrintQuality) ==
                    (int)DM.PrintQuality && (int)resolution.Kind == mode.dmPrintQuality)
                {
                    return resolution;
                }
            }
            // Failsafe to Custom with values from mode
            return new PrinterResolution
            {
                Kind = PrinterResolutionKind.Custom,
                X = mode.dmPrintQuality,
                Y = mode.dmYResolution
            };
        }

        /// <summary>
        /// Color and orientation keep their current values when their flags are clear. Paper size,
        /// source and resolution are always replaced, by the fallback objects if nothing matches.
        /// </summary>
        public static void SetHdevmode(this PageSettings page, DEVMODE mode)
        {
            if ((mode.dmFields & (int)DM.Color) == (int)DM.Color)
            {
                page.Color = mode.dmColor == (int)DMCOLOR.COLOR;
            }
            if ((mode.dmFields & (int)DM.Orientation) == (int)DM.Orientation)
            {
                page.Landscape = mode.dmOrientation == (int)DMORIENT.LANDSCAPE;
            }
            page.PaperSize = page.PaperSizeFromMode(mode);
            page.PaperSource = page.PaperSourceFromMode(mode);
            page.PrinterResolution = page.PrinterResolutionFromMode(mode);
        }

        /// <summary>
        /// Bit values of the dmFields mask, matching the Win32 DM_ constants that are tested
        /// against it.
        /// </summary>
        [Flags]
        private enum DM
        {
            Orientation = 0x00000001,
            PaperSize = 0x00000002,
            PaperLength = 0x00000004,
            PaperWidth = 0x00000008,
            Scale = 0x00000010,
            Position = 0x00000020,
            NUP = 0x00000040,
            DisplayOrientation = 0x00000080,
            Copies = 0x00000100,
            DefaultSource = 0x00000200,
            PrintQuality = 0x00000400,
            Color = 0x00000800,
            Duplex = 0x00001000,
            YResolution = 0x00002000,
            TTOption = 0x00004000,
            Collate = 0x00008000,
            FormName = 0x00010000,
            LogPixels = 0x00020000,
            BitsPerPixel = 0x00040000,
            PelsWidth = 0x00080000,
            PelsHeight = 0x00100000,
            DisplayFlags = 0x00200000,
            DisplayFrequency = 0x00400000,
            ICMMethod = 0x00800000,
            ICMIntent = 0x01000000,
            MediaType = 0x02000000,
            DitherType = 0x04000000,
            PanningWidth = 0x08000000,
            PanningHeight = 0x10000000,
            DisplayFixedOutput = 0x20000000,
        }

        /// <summary>
        /// Values of dmOrientation. Only LANDSCAPE is tested, so UNKNOWN and PORTRAIT both mean
        /// portrait.
        /// </summary>
        private enum DMORIENT : short
        {
            UNKNOWN = 0,
            PORTRAIT = 1,
            LANDSCAPE = 2
        }

        /// <summary>
        /// Values of dmColor. Only COLOR turns color on, so UNKNOWN and MONOCHROME both turn it
        /// off.
        /// </summary>
        private enum DMCOLOR : short
        {
            UNKNOWN = 0,
            MONOCHROME = 1,
            COLOR = 2
        }
    }
}
