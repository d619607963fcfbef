// Stand-in for QuestPDF: the drawing surface, a thin layer over PDFsharp's XGraphics, and the
// font resolver that PDFsharp needs on a machine without Windows fonts.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using PdfSharp.Drawing;
using PdfSharp.Events;
using PdfSharp.Fonts;
using QuestPDF.Infrastructure;

namespace QuestPDF
{
    /// <summary>
    /// Resolves every font family to DejaVu Sans (regular, bold, oblique, bold oblique) from
    /// Debian's fonts-dejavu-core.
    /// </summary>
    public class DejaVuFontResolver : IFontResolver
    {
        const string Folder = "/usr/share/fonts/truetype/dejavu/";

        public FontResolverInfo ResolveTypeface(string familyName, bool bold, bool italic)
        {
            return new FontResolverInfo("DejaVuSans" + (bold || italic ? "-" : "") + (bold ? "Bold" : "") + (italic ? "Oblique" : ""));
        }

        public byte[] GetFont(string faceName)
        {
            return File.ReadAllBytes(Folder + faceName + ".ttf");
        }
    }
}

namespace QuestPDF.Drawing
{
    /// <summary>The page being drawn, with the few drawing operations the elements use.</summary>
    public class Canvas
    {
        internal static readonly XGraphics Measurer;
        static readonly Dictionary<string, XFont> Fonts = new Dictionary<string, XFont>();

        internal readonly XGraphics Graphics;

        static Canvas()
        {
            if (GlobalFontSettings.FontResolver == null)
                GlobalFontSettings.FontResolver = new DejaVuFontResolver();
            Measurer = XGraphics.CreateMeasureContext(new XSize(595, 842), XGraphicsUnit.Point, XPageDirection.Downwards, new RenderEvents());
        }

        internal Canvas(XGraphics graphics)
        {
            Graphics = graphics;
        }

        internal static XFont Font(TextStyle style)
        {
            var key = style.Size + (style.IsBold ? "b" : "") + (style.IsItalic ? "i" : "");
            XFont font;
            if (!Fonts.TryGetValue(key, out font))
            {
                var fontStyle = (style.IsBold ? XFontStyleEx.Bold : XFontStyleEx.Regular) | (style.IsItalic ? XFontStyleEx.Italic : XFontStyleEx.Regular);
                Fonts[key] = font = new XFont("DejaVu Sans", style.Size, fontStyle);
            }
            return font;
        }

        /// <summary>A colour given as "#rrggbb".</summary>
        internal static XColor Color(string hex)
        {
            return XColor.FromArgb(unchecked((int)(0xff000000 | uint.Parse(hex.TrimStart('#'), NumberStyles.HexNumber))));
        }

        internal void Fill(XRect box, string hex)
        {
            Graphics.DrawRectangle(new XSolidBrush(Color(hex)), box);
        }

        internal void Frame(XRect box, double width)
        {
            Graphics.DrawRectangle(new XPen(XColors.Black, width), box);
        }
    }
}
