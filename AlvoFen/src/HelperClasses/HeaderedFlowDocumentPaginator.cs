using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Xml;

namespace AlvoFen.HelperClasses
{
    /// <summary>
    /// Wraps a flow document paginator and draws a header and footer on every page, delegating size
    /// and count to the inner paginator.
    /// </summary>
    public class HeaderedFlowDocumentPaginator : DocumentPaginator
    {
        private readonly DocumentPaginator _flowDocumentPaginator;

        /// <summary>
        /// Initializes a new instance of the
        /// <see cref="HeaderedFlowDocumentPaginator"/> class.
        /// </summary>
        /// <param name="document">The document.</param>
        public HeaderedFlowDocumentPaginator(FlowDocument document)
        {
            this._flowDocumentPaginator =
            ((IDocumentPaginatorSource)document).DocumentPaginator;
        }

        /// <summary>
        /// When overridden in a derived class, gets a value indicating whether
        /// <see cref="P:System.Windows.Documents.DocumentPaginator.PageCount"/> is the total number of
        /// pages.
        /// </summary>
        /// <value></value>
        /// <returns>
        /// true if <see cref="P:System.Windows.Documents.DocumentPaginator.PageCount"/> is the total
        /// number of pages; otherwise, false, if
        /// <see cref="P:System.Windows.Documents.DocumentPaginator.PageCount"/> is only current total
        /// based on how much content has been formatted.
        /// </returns>
        override public bool IsPageCountValid
        {
            get
            {
                return _flowDocumentPaginator.IsPageCountValid;
            }
        }

        /// <summary>
        /// When overridden in a derived class, gets a count of the number of pages currently formatted.
        /// </summary>
        /// <value></value>
        /// <returns>
        /// A count of the number of pages that have been formatted.
        /// </returns>
        override public int PageCount
        {
            get { return _flowDocumentPaginator.PageCount; }
        }

        /// <summary>
        /// When overridden in a derived class, gets or sets the suggested width and height of each page.
        /// </summary>
        /// <value></value>
        /// <returns>
        /// The suggested width and height of each page.
        /// </returns>
        override public Size PageSize
        {
            get
            {
                return _flowDocumentPaginator.PageSize;
            }
            set
            {
                _flowDocumentPaginator.PageSize = value;
            }
        }

        /// <summary>
        /// When overridden in a derived class, gets the element that is being paginated.
        /// </summary>
        /// <value></value>
        /// <returns>
        /// The element that is being paginated.
        /// </returns>
        override public IDocumentPaginatorSource Source
        {
            get { return _flowDocumentPaginator.Source; }
        }

        /// <summary>
        /// When overridden in a derived class, returns the element being paginated.
        /// </summary>
        /// <param name="pageNumber">The zero-based page number of the document page that is needed.</param>
        /// <returns>
        /// The element that is being paginated.
        /// </returns>
        override public DocumentPage GetPage(int pageNumber)
        {
            // Inner page first; the header and footer are laid out from its size.
            DocumentPage documentPage = _flowDocumentPaginator.GetPage(pageNumber);
            ContainerVisual newPage = new ContainerVisual();

            // header on each page
            DrawingVisual header = new DrawingVisual();

            using (DrawingContext headerdc = header.RenderOpen())
            {

                // The icon and the vector logo are loaded again for every page rendered.
                ImageSource logoImage = BitmapFrame.Create(new Uri(@"pack://application:,,,/AlvoFen;component/FenrarixSilence_ikona.ico", UriKind.RelativeOrAbsolute));
                headerdc.DrawImage(logoImage, new Rect(70, 39, 43, 43));

                FormattedText silencer = new FormattedText("SILENCER", System.Globalization.CultureInfo.CurrentCulture, FlowDirection.LeftToRight,
                                         new Typeface(new FontFamily("Calibri"), FontStyles.Italic, FontWeights.DemiBold, FontStretches.Normal), 32, new SolidColorBrush(Color.FromArgb(255, 41, 160, 211)));
                headerdc.DrawText(silencer, new Point(120, 42));
                // Disposing the reader also closes the resource stream it reads.
                using var xr = new XmlTextReader(Application.GetResourceStream(new Uri("AlvoFen;component/Resources/Logos/FenrarixLogoReport.xaml", UriKind.Relative)).Stream);
                var resDic = System.Windows.Markup.XamlReader.Load(xr);

                ImageSource fenrarixLogo = new DrawingImage((((ResourceDictionary)resDic)["FenrarixLogo"] as System.Windows.Media.DrawingBrush).Drawing);
                // Right-aligned: a 173 wide logo ending at the 67.20 right margin used by the rule
                // below.
                headerdc.DrawImage(fenrarixLogo, new Rect(documentPage.Size.Width - 173 - 67.20, 47, 173, 29));
                // Header rule at 90 from the top; page content is not shifted, so the document's
                // own top padding must leave room for this band.
                headerdc.DrawLine(new Pen(Brushes.Black, 1), new Point(67.20, 90), new Point(documentPage.Size.Width - 67.20, 90));


            }

            // Header added before the content, so the content is drawn on top of it where they
            // overlap.
            newPage.Children.Add(header);
            newPage.Children.Add(documentPage.Visual);

            // footer on each page
            DrawingVisual footer = new DrawingVisual();

            using (DrawingContext footerdc = footer.RenderOpen())
            {
                var plainFont = new Typeface(new FontFamily("Calibri"), FontStyles.Normal, FontWeights.Normal, FontStretches.Normal);
                // Version comes from the executing assembly's file product version.
                FormattedText versionInfo = new FormattedText(String.Concat("AlvoFen ", FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location).ProductVersion), System.Globalization.CultureInfo.CurrentCulture, FlowDirection.LeftToRight, plainFont, 9, Brushes.Black);
                footerdc.DrawLine(new Pen(Brushes.Black, 1), new Point(67.2, documentPage.Size.Height - 47), new Point(documentPage.Size.Width - 67.2, documentPage.Size.Height - 47));
                // Right-aligned by subtracting the measured text width from the right margin.
                footerdc.DrawText(versionInfo, new Point(documentPage.Size.Width - 67.2 - versionInfo.Width, documentPage.Size.Height - 45));
                versionInfo = new FormattedText("Sample Ventilation Ltd, 1 Example Street, 00000 Sample City, ph. +000 0 0000000, info@vendor.example", System.Globalization.CultureInfo.CurrentCulture, FlowDirection.LeftToRight, plainFont, 9, Brushes.Black);

                footerdc.DrawText(versionInfo, new Point(67.20, documentPage.Size.Height - 45));

                var boldFont = new Typeface(new FontFamily("Calibri"), FontStyles.Normal, FontWeights.DemiBold, FontStretches.Normal);
                FormattedText website = new FormattedText("www.vendor.example", System.Globalization.CultureInfo.CurrentCulture, FlowDirection.LeftToRight, boldFont, 9, Brushes.Black);
                // Placed 5 units after the measured address text so the two read as one line.
                footerdc.DrawText(website, new Point(67.20 + versionInfo.Width + 5, documentPage.Size.Height - 45));
            }

            newPage.Children.Add(footer);

            // Keeps the inner page's size and boxes, so the added header and footer fall within
            // the same page area.
            return new DocumentPage(newPage, documentPage.Size, documentPage.BleedBox, documentPage.ContentBox);
        }
    }
}
