// Stand-in for QuestPDF (not served by any registry here): the infrastructure types that the
// ZaltaDor reports name. Each document is laid out on one page and written with PDFsharp.
using System;

namespace QuestPDF.Infrastructure
{
    /// <summary>A slot in the layout that takes exactly one child element.</summary>
    public interface IContainer
    {
    }

    public interface IDocumentContainer
    {
        void Page(Action<QuestPDF.Fluent.PageDescriptor> handler);
    }

    public enum Unit
    {
        Point,
        Millimetre,
        Centimetre
    }

    public enum ImageScaling
    {
        FitWidth,
        FitArea
    }

    /// <summary>
    /// A text style; every change returns a copy, so a style handed down the layout is never
    /// altered by the elements below it.
    /// </summary>
    public class TextStyle
    {
        internal float Size = 12;
        internal bool IsBold;
        internal bool IsItalic;
        internal string Color = "#000000";

        public TextStyle FontSize(float value)
        {
            return With(s => s.Size = value);
        }

        internal TextStyle With(Action<TextStyle> change)
        {
            var copy = (TextStyle)MemberwiseClone();
            change(copy);
            return copy;
        }
    }

    static class UnitExtensions
    {
        internal static double ToPoints(this float value, Unit unit)
        {
            switch (unit)
            {
                case Unit.Millimetre: return value * 72 / 25.4;
                case Unit.Centimetre: return value * 72 / 2.54;
                default: return value;
            }
        }
    }
}

namespace QuestPDF.Helpers
{
    public class PageSize
    {
        internal readonly double Width;
        internal readonly double Height;

        internal PageSize(double width, double height)
        {
            Width = width;
            Height = height;
        }
    }

    public static class PageSizes
    {
        public static readonly PageSize A4 = new PageSize(595, 842);
    }
}
