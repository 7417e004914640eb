// Stands in for Syncfusion.Pdf's document model (PdfDocument, PdfPage, PdfPageOrientation,
// PdfPageTemplateElement), handed on to PDFsharp 6.2.4: pages are drawn when the document is saved.
using System.Collections.Generic;
using System.IO;
using PdfSharp.Drawing;
using PdfSharp.Fonts;
using Syncfusion.Pdf.Graphics;
using SharpDocument = PdfSharp.Pdf.PdfDocument;
using SharpPage = PdfSharp.Pdf.PdfPage;

namespace Syncfusion.Pdf
{
    public enum PdfPageOrientation
    {
        Portrait,
        Landscape
    }

    /// <summary>
    /// A PDF document of A4 pages with 40-point margins. Template.Top, when set, is drawn at the
    /// top of every page and the page contents below it.
    /// </summary>
    public class PdfDocument
    {
        internal const float Margin = 40;

        static PdfDocument()
        {
            if (GlobalFontSettings.FontResolver == null)
                GlobalFontSettings.UseWindowsFontsUnderWindows = true;
        }

        public PdfDocument()
        {
            PageSettings = new PdfPageSettings();
            Template = new PdfDocumentTemplate();
            Pages = new PdfPageCollection(this);
        }

        public PdfPageSettings PageSettings { get; }

        public PdfDocumentTemplate Template { get; }

        public PdfPageCollection Pages { get; }

        /// <summary>Draws the pages with PDFsharp and writes the PDF to the stream, which stays open.</summary>
        public void Save(Stream stream)
        {
            SharpDocument document = new SharpDocument();
            foreach (PdfPage page in Pages.Items)
            {
                SharpPage sharpPage = document.AddPage();
                sharpPage.Width = XUnit.FromPoint(PageSettings.PageWidth);
                sharpPage.Height = XUnit.FromPoint(PageSettings.PageHeight);
                using (XGraphics graphics = XGraphics.FromPdfPage(sharpPage))
                {
                    float top = Margin;
                    if (Template.Top != null)
                    {
                        graphics.Save();
                        graphics.IntersectClip(new XRect(Margin, Margin, Template.Top.Width, Template.Top.Height));
                        Template.Top.Graphics.Replay(graphics, Margin, Margin);
                        graphics.Restore();
                        top += Template.Top.Height;
                    }
                    page.Graphics.Replay(graphics, Margin, top);
                }
            }
            document.Save(stream, false);
        }

        /// <summary>Height left for page contents below the top template.</summary>
        internal float ClientHeight
        {
            get { return PageSettings.Height - (Template.Top?.Height ?? 0); }
        }
    }

    /// <summary>Page size and orientation; Width and Height are those inside the margins.</summary>
    public class PdfPageSettings
    {
        private const float A4Short = 595;
        private const float A4Long = 842;

        public PdfPageOrientation Orientation { get; set; }

        public float Width
        {
            get { return PageWidth - 2 * PdfDocument.Margin; }
        }

        internal float Height
        {
            get { return PageHeight - 2 * PdfDocument.Margin; }
        }

        internal float PageWidth
        {
            get { return Orientation == PdfPageOrientation.Landscape ? A4Long : A4Short; }
        }

        internal float PageHeight
        {
            get { return Orientation == PdfPageOrientation.Landscape ? A4Short : A4Long; }
        }
    }

    public class PdfDocumentTemplate
    {
        /// <summary>Drawn at the top of every page.</summary>
        public PdfPageTemplateElement Top { get; set; }
    }

    public class PdfPageCollection
    {
        private readonly PdfDocument _document;
        internal readonly List<PdfPage> Items = new List<PdfPage>();

        internal PdfPageCollection(PdfDocument document)
        {
            _document = document;
        }

        /// <summary>Adds a page at the end of the document.</summary>
        public PdfPage Add()
        {
            PdfPage page = new PdfPage(_document);
            Items.Add(page);
            return page;
        }
    }

    public class PdfPage
    {
        internal PdfPage(PdfDocument document)
        {
            Document = document;
            Graphics = new PdfGraphics();
        }

        internal PdfDocument Document { get; }

        internal PdfGraphics Graphics { get; }
    }

    /// <summary>An area of the given size (in points) drawn on every page, e.g. a header.</summary>
    public class PdfPageTemplateElement
    {
        public PdfPageTemplateElement(float width, float height)
        {
            Width = width;
            Height = height;
            Graphics = new PdfGraphics();
        }

        public float Width { get; }

        public float Height { get; }

        public PdfGraphics Graphics { get; }
    }
}
