/*
 * Builds a WPF FlowDocument from a project table, an octave-band table of sound power, attenuation
 * and self-generation, and a results table. Each A4 page is then rasterised into a PdfSharp
 * document, which is saved in the temp folder and opened. NewTable adds each table to the document
 * as soon as it is made, and AddRow appends rows to it, so the order of the calls is the printed
 * order. Every label text comes from the language dictionary through Label.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using CalcSilence;
using AlvoFen.ViewModels;
using PdfSharp.Drawing;
using PdfSharp.Pdf;

namespace AlvoFen.HelperClasses
{
    /// <summary>
    /// Writes the printout to a PDF file and opens it. The document is paged by
    /// HeaderedFlowDocumentPaginator and each page goes into the PDF as an image.
    /// </summary>
    internal static class Report
    {
        /// <summary>
        /// A4 in WPF units of 1/96 inch: 210 mm / 25.4 * 96 is about 793.7, and 297 mm gives about
        /// 1122.5.
        /// </summary>
        private static readonly Size A4 = new Size(793.7, 1122.5);

        internal static void CreatePdf(ProjectInfoViewModel projectInfo, PriceViewModel priceView, Silencer silencer)
        {
            // An infinite ColumnWidth keeps the text in a single column across the page.
            var document = new FlowDocument { PagePadding = new Thickness(67.2, 110, 67.2, 70), ColumnWidth = double.PositiveInfinity, FontFamily = new FontFamily("Calibri"), FontSize = 12 };

            var info = NewTable(document);
            AddRow(info, Label("projectName"), projectInfo.ProjectName);
            AddRow(info, Label("customerName"), projectInfo.CustomerName);
            AddRow(info, Label("systemName"), projectInfo.SystemName);
            AddRow(info, Label("airFlow"), projectInfo.SelectedFlow);
            AddRow(info, Label("preparedBy"), projectInfo.PreparedBy);
            AddRow(info, Label("date"), projectInfo.ProjectDate.ToShortDateString());

            document.Blocks.Add(new Paragraph(new Run(Label("caption") + ": " + silencer.CaptionPublic)) { FontWeight = FontWeights.Bold });
            var bands = NewTable(document);
            AddRow(bands, new[] { Label("dbDim"), "63", "125", "250", "500", "1000", "2000", "4000", "8000", "A" });
            AddRow(bands, Values(Label("soundPowerBeforeSilencer"), silencer.Lw1, silencer.LwA1total));
            AddRow(bands, Values(Label("suppression"), silencer.SilencerAttenuation, silencer.AttenuationTotal));
            // The self-generation row is left out when the silencer has no band values for it.
            if (silencer.SilencerSelfGeneration != null)
                AddRow(bands, Values(Label("selfGeneration"), silencer.SilencerSelfGeneration, silencer.GenerationTotal));
            AddRow(bands, Values(Label("soundPowerAfterSilencer"), silencer.Lw2, silencer.LwA2total));

            var results = NewTable(document);
            AddRow(results, Label("FaceVelocity") + ", " + Label("mpsDim"), silencer.FaceVelocity.ToString("0.0"));
            AddRow(results, Label("ChannelVelocity") + ", " + Label("mpsDim"), silencer.ChannelVelocity.ToString("0.0"));
            AddRow(results, Label("PressureDrop") + ", " + Label("paDim"), silencer.PressureDrop.ToString("0"));
            AddRow(results, Label("Mass") + ", " + Label("kgDim"), silencer.Mass.ToString("0.0"));
            // The price row follows the price's on-screen visibility.
            if (priceView.PriceVisibility == Visibility.Visible)
                AddRow(results, Label("Price") + ", " + Label("EuroDim"), priceView.Price.ToString("0.00"));

            var paginator = new HeaderedFlowDocumentPaginator(document) { PageSize = A4 };
            ((IDocumentPaginatorSource)document).DocumentPaginator.ComputePageCount();

            var pdf = new PdfDocument();
            for (var i = 0; i < paginator.PageCount; i++)
            {
                // 192 dpi, twice the WPF unit, keeps the text sharp; white under the page visual.
                var bitmap = new RenderTargetBitmap((int)(A4.Width * 2), (int)(A4.Height * 2), 192, 192, PixelFormats.Pbgra32);
                // Pbgra32 starts fully transparent, so without this white layer the PNG would have
                // no background.
                var background = new DrawingVisual();
                using (var dc = background.RenderOpen())
                    dc.DrawRectangle(Brushes.White, null, new Rect(A4));
                bitmap.Render(background);
                bitmap.Render(paginator.GetPage(i).Visual);

                var stream = new MemoryStream();
                var encoder = new PngBitmapEncoder();
                encoder.Frames.Add(BitmapFrame.Create(bitmap));
                encoder.Save(stream);
                // Rewind so XImage reads the PNG from its first byte.
                stream.Position = 0;

                // WPF units are 1/96 inch and PDF points 1/72 inch.
                var page = pdf.AddPage();
                // 793.7 * 0.75 is about 595.3 pt and 1122.5 * 0.75 about 841.9 pt.
                page.Width = XUnit.FromPoint(A4.Width * 0.75);
                page.Height = XUnit.FromPoint(A4.Height * 0.75);
                // The image is stretched over the whole page, so the document's padding is the
                // only margin.
                using (var gfx = XGraphics.FromPdfPage(page))
                    gfx.DrawImage(XImage.FromStream(stream), 0, 0, page.Width.Point, page.Height.Point);
            }

            // The file name carries the local time to the second.
            var file = Path.Combine(Path.GetTempPath(), "AlvoFen_" + DateTime.Now.ToString("yyyyMMdd_HHmmss") + ".pdf");
            pdf.Save(file);
            Process.Start(file);
        }

        /// <summary>
        /// Text of the language dictionary; a key it lacks is shown as itself.
        /// </summary>
        private static string Label(string key) => MainViewModel.dict[key]?.ToString() ?? key;

        /// <summary>
        /// Produces the label, one cell per band at one decimal, then the total; with eight bands
        /// that makes ten cells, matching the header row.
        /// </summary>
        private static string[] Values(string label, double[] bands, double total) =>
            new[] { label }.Concat(bands.Select(b => b.ToString("0.0"))).Concat(new[] { total.ToString("0.0") }).ToArray();

        /// <summary>
        /// The table joins the document as soon as it is made, and all its rows go into its single
        /// row group.
        /// </summary>
        private static Table NewTable(FlowDocument document)
        {
            var table = new Table { CellSpacing = 0, Margin = new Thickness(0, 0, 0, 16) };
            table.RowGroups.Add(new TableRowGroup());
            document.Blocks.Add(table);
            return table;
        }

        /// <summary>
        /// Each string becomes one cell; a string[] argument is taken as the whole cell list.
        /// </summary>
        private static void AddRow(Table table, params string[] cells)
        {
            var row = new TableRow();
            foreach (var cell in cells)
                row.Cells.Add(new TableCell(new Paragraph(new Run(cell))));
            table.RowGroups[0].Rows.Add(row);
        }
    }
}
