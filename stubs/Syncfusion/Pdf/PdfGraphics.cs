// Stands in for Syncfusion.Pdf.Graphics (PdfGraphics, PdfTrueTypeFont, PdfBrush(es),
// PdfStringFormat, PdfTextAlignment, PdfVerticalAlignment, PdfLayoutType, PdfLayoutBreakType),
// handed on to PDFsharp: drawing is recorded and replayed on PDFsharp's XGraphics when saved.
using System;
using System.Collections.Generic;
using System.Drawing;
using PdfSharp.Drawing;

namespace Syncfusion.Pdf.Graphics
{
    public enum PdfTextAlignment
    {
        Left,
        Center,
        Right
    }

    public enum PdfVerticalAlignment
    {
        Top,
        Middle
    }

    /// <summary>How an element too long for a page is laid out: over as many pages as needed.</summary>
    public enum PdfLayoutType
    {
        Paginate
    }

    /// <summary>Where a paginated element continues: at the top of the next page.</summary>
    public enum PdfLayoutBreakType
    {
        FitPage
    }

    /// <summary>A TrueType font made from a System.Drawing font (name, size in points, bold, italic).</summary>
    public class PdfTrueTypeFont
    {
        private readonly string _name;
        private readonly XFontStyleEx _style;

        public PdfTrueTypeFont(Font font)
        {
            _name = font.Name;
            Size = font.SizeInPoints;
            _style = (font.Bold ? XFontStyleEx.Bold : XFontStyleEx.Regular) | (font.Italic ? XFontStyleEx.Italic : XFontStyleEx.Regular);
        }

        internal PdfTrueTypeFont(string name, float size, bool bold)
        {
            _name = name;
            Size = size;
            _style = bold ? XFontStyleEx.Bold : XFontStyleEx.Regular;
        }

        internal float Size { get; }

        internal XFont ToXFont()
        {
            return new XFont(_name, Size, _style);
        }
    }

    public class PdfBrush
    {
        internal PdfBrush(XBrush brush)
        {
            Brush = brush;
        }

        internal XBrush Brush { get; }
    }

    public static class PdfBrushes
    {
        public static PdfBrush Black
        {
            get { return new PdfBrush(XBrushes.Black); }
        }
    }

    public class PdfStringFormat
    {
        public PdfStringFormat(PdfTextAlignment alignment)
            : this(alignment, PdfVerticalAlignment.Top)
        {
        }

        public PdfStringFormat(PdfTextAlignment alignment, PdfVerticalAlignment lineAlignment)
        {
            Alignment = alignment;
            LineAlignment = lineAlignment;
        }

        internal PdfTextAlignment Alignment { get; }

        internal PdfVerticalAlignment LineAlignment { get; }

        internal XStringFormat ToXStringFormat()
        {
            return new XStringFormat
            {
                Alignment = Alignment == PdfTextAlignment.Left ? XStringAlignment.Near : Alignment == PdfTextAlignment.Center ? XStringAlignment.Center : XStringAlignment.Far,
                LineAlignment = LineAlignment == PdfVerticalAlignment.Top ? XLineAlignment.Near : XLineAlignment.Center
            };
        }
    }

    /// <summary>Drawing surface of a page or template; what is drawn is kept until the document is saved.</summary>
    public class PdfGraphics
    {
        private readonly List<Action<XGraphics, double, double>> _steps = new List<Action<XGraphics, double, double>>();

        /// <summary>Draws text inside the rectangle (in points from the surface's top left), clipped to it.</summary>
        public void DrawString(string s, PdfTrueTypeFont font, PdfBrush brush, RectangleF layoutRectangle, PdfStringFormat format)
        {
            _steps.Add((g, x, y) =>
            {
                XRect rect = new XRect(x + layoutRectangle.X, y + layoutRectangle.Y, layoutRectangle.Width, layoutRectangle.Height);
                g.Save();
                g.IntersectClip(rect);
                g.DrawString(s ?? string.Empty, font.ToXFont(), brush.Brush, rect, format.ToXStringFormat());
                g.Restore();
            });
        }

        /// <summary>Draws a rectangle's outline, filled first when a fill is given.</summary>
        internal void DrawRectangle(XColor? fill, RectangleF rectangle)
        {
            _steps.Add((g, x, y) =>
            {
                XRect rect = new XRect(x + rectangle.X, y + rectangle.Y, rectangle.Width, rectangle.Height);
                if (fill.HasValue)
                    g.DrawRectangle(new XSolidBrush(fill.Value), rect);
                g.DrawRectangle(new XPen(XColors.Gray, 0.5), rect);
            });
        }

        /// <summary>Draws what was recorded with the surface's top left at (x, y).</summary>
        internal void Replay(XGraphics graphics, double x, double y)
        {
            foreach (Action<XGraphics, double, double> step in _steps)
                step(graphics, x, y);
        }
    }
}
