// Stand-in for the CAD host's translator add-ins (DWG, DXF, DWF, PDF). No drawing is rendered: the
// PDF translator writes one real PDF page per sheet naming the sheet, its size, title block and
// border; the others write a text file describing the sheets.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Inventor;
using PdfSharp.Drawing;
using PdfSharp.Fonts;
using PdfSharp.Pdf;

namespace Host
{
    public class HostAddIns : ApplicationAddIns, ApplicationAddInsItemById
    {
        private readonly Dictionary<string, HostTranslator> translators = new Dictionary<string, HostTranslator>(StringComparer.OrdinalIgnoreCase)
        {
            { "{C24E3AC2-122E-11D5-8E91-0010B541CD80}", new HostTranslator("DWG") },
            { "{C24E3AE4-122E-11D5-8E91-0010B541CD80}", new HostTranslator("DXF") },
            { "{0AC6FD95-2F4D-42CE-8BE0-8AEA580399E4}", new HostTranslator("DWF") },
            { "{0AC6FD96-2F4D-42CE-8BE0-8AEA580399E4}", new HostTranslator("PDF") }
        };

        public ApplicationAddInsItemById ItemById => this;

        // Null for an add-in the stand-in does not have.
        public ApplicationAddIn this[string clientId]
        {
            get
            {
                HostTranslator translator;
                return translators.TryGetValue(clientId, out translator) ? translator : null;
            }
        }
    }

    public class HostTranslator : TranslatorAddIn, TranslatorHasSaveCopyAsOptions
    {
        public HostTranslator(string format)
        {
            Format = format;
        }

        public string Format { get; }

        public TranslatorHasSaveCopyAsOptions HasSaveCopyAsOptions => this;

        /// <summary>
        /// Returns true only when the source is a drawing and leaves the options map unchanged,
        /// unlike Inventor, whose translators fill the map with their default save-copy options, so
        /// the map holds only what the caller has put in it.
        /// </summary>
        public bool this[object sourceObject, TranslationContext context, NameValueMap options] => sourceObject is HostDrawing;

        public void SaveCopyAs(object sourceObject, TranslationContext context, NameValueMap options, DataMedium targetData)
        {
            var drawing = sourceObject as HostDrawing;
            if (drawing == null)
            {
                throw new ArgumentException("The " + Format + " translator exports drawings only.");
            }
            string fileName = HostPath.Full(targetData.FileName);
            Directory.CreateDirectory(Path.GetDirectoryName(fileName));
            var sheets = SelectSheets(drawing, (HostNameValueMap)options);

            if (Format == "PDF")
            {
                WritePdf(drawing, sheets, fileName);
            }
            else
            {
                var lines = new List<string>();
                lines.Add("# " + Format + " export by the stand-in host (no drawing is rendered)");
                lines.Add("source " + drawing.FullFileName);
                lines.AddRange(sheets.Select(a => HostFormat.SheetLine(a)));
                File.WriteAllLines(fileName, lines);
            }
        }

        // The sheets the options name: DWF custom publish sheet names, a PDF print range, or
        // FirstSheet..LastSheet (1-based); all sheets when the options name none.
        private static List<HostSheet> SelectSheets(HostDrawing drawing, HostNameValueMap options)
        {
            var all = drawing.SheetItems;
            var custom = options["CustomPublishOptions"] as HostNameValueMap;
            if (custom != null)
            {
                var names = custom.Select(a => a.Value as HostNameValueMap)
                    .Where(a => a != null)
                    .Select(a => a["SheetName"] as string)
                    .ToList();
                return all.Where(a => names.Contains(a.Name)).ToList();
            }
            int range = options.Contains("RangeType") ? Convert.ToInt32(options["RangeType"]) : 0;
            if (range == HostFormat.PrintAllSheets)
            {
                return all.ToList();
            }
            if (range == HostFormat.PrintCurrentSheet)
            {
                return new List<HostSheet> { (HostSheet)drawing.ActiveSheet };
            }
            int first = options.Contains("FirstSheet") ? Convert.ToInt32(options["FirstSheet"]) : 1;
            int last = options.Contains("LastSheet") ? Convert.ToInt32(options["LastSheet"]) : all.Count;
            first = Math.Max(first, 1);
            last = Math.Min(last, all.Count);
            return all.Skip(first - 1).Take(Math.Max(last - first + 1, 0)).ToList();
        }

        private static void WritePdf(HostDrawing drawing, List<HostSheet> sheets, string fileName)
        {
            if (GlobalFontSettings.FontResolver == null)
            {
                GlobalFontSettings.FontResolver = new HostFontResolver();
            }
            using (var pdf = new PdfDocument())
            {
                // Streams PDFsharp compresses under Mono fail their zlib check in PDF readers.
                pdf.Options.NoCompression = true;
                pdf.Options.CompressContentStreams = false;
                foreach (var sheet in sheets)
                {
                    double width;
                    double height;
                    PaperSize(sheet, out width, out height);
                    var page = pdf.AddPage();
                    page.Width = XUnit.FromMillimeter(width);
                    page.Height = XUnit.FromMillimeter(height);
                    using (var g = XGraphics.FromPdfPage(page))
                    {
                        double mm = XUnit.FromMillimeter(1).Point;
                        if (sheet.BorderName != null)
                        {
                            g.DrawRectangle(XPens.Black, 20 * mm, 5 * mm, (width - 25) * mm, (height - 10) * mm);
                        }
                        if (sheet.TitleBlockName != null)
                        {
                            g.DrawRectangle(XPens.Black, (width - 190) * mm, (height - 60) * mm, 185 * mm, 55 * mm);
                        }
                        var font = new XFont("Host", 12);
                        var lines = new[]
                        {
                            Path.GetFileName(drawing.FullFileName),
                            "Sheet: " + sheet.Name,
                            "Size: " + HostFormat.SizeWord(sheet.Size) + ", " + HostFormat.OrientationWord(sheet.OrientationNumber),
                            "Title block: " + (sheet.TitleBlockName ?? "none"),
                            "Border: " + (sheet.BorderName ?? "none")
                        };
                        for (int i = 0; i < lines.Length; i++)
                        {
                            g.DrawString(lines[i], font, XBrushes.Black, new XPoint(30 * mm, (20 + 8 * i) * mm));
                        }
                    }
                }
                pdf.Save(fileName);
            }
        }

        // Paper size in millimetres; landscape unless the sheet says portrait (A4 is portrait by default).
        private static void PaperSize(HostSheet sheet, out double width, out double height)
        {
            double[] shortSide = { 841, 594, 420, 297, 210 };
            double[] longSide = { 1189, 841, 594, 420, 297 };
            int i = sheet.Size == DrawingSheetSizeEnum.kCustomFormat ? 3 : (int)sheet.Size - (int)DrawingSheetSizeEnum.kA0;
            bool portrait = sheet.OrientationNumber == HostFormat.Portrait
                || (sheet.OrientationNumber == HostFormat.DefaultOrientation && sheet.Size == DrawingSheetSizeEnum.kA4);
            width = portrait ? shortSide[i] : longSide[i];
            height = portrait ? longSide[i] : shortSide[i];
        }
    }

    // Gives PDFsharp one TrueType font from the machine for every typeface.
    public class HostFontResolver : IFontResolver
    {
        private static readonly string[] Candidates =
        {
            "/usr/share/fonts/truetype/dejavu/DejaVuSans.ttf",
            "C:/Windows/Fonts/arial.ttf"
        };

        public FontResolverInfo ResolveTypeface(string familyName, bool isBold, bool isItalic)
        {
            return new FontResolverInfo("Host");
        }

        public byte[] GetFont(string faceName)
        {
            string file = Candidates.FirstOrDefault(File.Exists);
            if (file == null && Directory.Exists("/usr/share/fonts"))
            {
                file = Directory.GetFiles("/usr/share/fonts", "*.ttf", SearchOption.AllDirectories).FirstOrDefault();
            }
            if (file == null)
            {
                throw new FileNotFoundException("No TrueType font found for the PDF translator.");
            }
            return File.ReadAllBytes(file);
        }
    }
}
