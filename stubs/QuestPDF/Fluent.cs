// Stand-in for QuestPDF: the fluent calls the ZaltaDor reports make. Document.Create keeps the
// compose action; GeneratePdf runs it, lays each page out and writes the file with PDFsharp, so
// an exception from the compose lambdas leaves no file behind.
using System;
using System.Collections.Generic;
using PdfSharp.Drawing;
using PdfSharp.Pdf;
using QuestPDF.Drawing;
using QuestPDF.Elements;
using QuestPDF.Elements.Table;
using QuestPDF.Helpers;
using QuestPDF.Infrastructure;

namespace QuestPDF.Fluent
{
    public class Document
    {
        readonly Action<IDocumentContainer> compose;

        Document(Action<IDocumentContainer> handler)
        {
            compose = handler;
        }

        public static Document Create(Action<IDocumentContainer> handler)
        {
            return new Document(handler);
        }

        public void GeneratePdf(string filePath)
        {
            var pages = new DocumentContainer();
            compose(pages);
            using (var pdf = new PdfDocument())
            {
                foreach (var page in pages.Pages)
                    page.Render(pdf);
                pdf.Save(filePath);
            }
        }

        class DocumentContainer : IDocumentContainer
        {
            internal readonly List<PageDescriptor> Pages = new List<PageDescriptor>();

            public void Page(Action<PageDescriptor> handler)
            {
                var page = new PageDescriptor();
                handler(page);
                Pages.Add(page);
            }
        }
    }

    /// <summary>One page: header at the top, footer at the bottom, content between them.</summary>
    public class PageDescriptor
    {
        PageSize size = PageSizes.A4;
        double margin;
        string color;
        Func<TextStyle, TextStyle> style = s => s;
        readonly Container header = new Container(), content = new Container(), footer = new Container();

        public void Size(PageSize pageSize) { size = pageSize; }

        public void Margin(float value, Unit unit = Unit.Point) { margin = value.ToPoints(unit); }

        public void PageColor(string hex) { color = hex; }

        public void DefaultTextStyle(Func<TextStyle, TextStyle> handler) { style = handler; }

        public IContainer Header() { return header; }

        public IContainer Content() { return content; }

        public IContainer Footer() { return footer; }

        internal void Render(PdfDocument pdf)
        {
            // Each Page call yields exactly one PDF page, and content taller than the space
            // between header and footer is drawn past it. QuestPDF instead carries overflowing
            // content onto further pages and repeats the header and footer there.
            var page = pdf.AddPage();
            page.Width = XUnit.FromPoint(size.Width);
            page.Height = XUnit.FromPoint(size.Height);
            using (var graphics = XGraphics.FromPdfPage(page))
            {
                var canvas = new Canvas(graphics);
                if (color != null)
                    canvas.Fill(new XRect(0, 0, size.Width, size.Height), color);
                var textStyle = style(new TextStyle());
                var box = new XRect(margin, margin, size.Width - 2 * margin, size.Height - 2 * margin);
                var top = header.Measure(box.Size, textStyle).Height;
                var bottom = footer.Measure(box.Size, textStyle).Height;
                header.Draw(canvas, new XRect(box.X, box.Y, box.Width, top), textStyle);
                content.Draw(canvas, new XRect(box.X, box.Y + top, box.Width, Math.Max(0, box.Height - top - bottom)), textStyle);
                footer.Draw(canvas, new XRect(box.X, box.Bottom - bottom, box.Width, bottom), textStyle);
            }
        }
    }

    public class RowDescriptor
    {
        internal readonly RowElement Row = new RowElement();

        public IContainer RelativeItem(float size = 1)
        {
            return Item(false, size);
        }

        public IContainer ConstantItem(float size)
        {
            return Item(true, size);
        }

        IContainer Item(bool constant, double size)
        {
            var item = new Container();
            Row.Widths.Add(constant, size);
            Row.Items.Add(item);
            return item;
        }
    }

    public class ColumnDescriptor
    {
        internal readonly ColumnElement Column = new ColumnElement();

        public IContainer Item()
        {
            var item = new Container();
            Column.Items.Add(item);
            return item;
        }

        public void Spacing(float value) { Column.Spacing = value; }
    }

    public class TableDescriptor
    {
        internal readonly TableElement Table = new TableElement();

        public void ColumnsDefinition(Action<TableColumnsDefinitionDescriptor> handler)
        {
            handler(new TableColumnsDefinitionDescriptor { Table = Table });
        }

        public TableCell Cell()
        {
            var cell = new TableCell();
            Table.Cells.Add(cell);
            return cell;
        }
    }

    public class TableColumnsDefinitionDescriptor
    {
        internal TableElement Table;

        public void ConstantColumn(float width, Unit unit = Unit.Point) { Table.Columns.Add(true, width.ToPoints(unit)); }

        public void RelativeColumn(float width = 1) { Table.Columns.Add(false, width); }
    }

    /// <summary>Text(x => ...): a default style for its spans, then the spans.</summary>
    public class TextDescriptor
    {
        internal readonly TextElement Text = new TextElement();

        public void DefaultTextStyle(Func<TextStyle, TextStyle> handler) { Text.DefaultStyle = handler; }

        public TextSpanDescriptor Span(string text)
        {
            var span = new TextElement.Span { Text = text };
            Text.Spans.Add(span);
            return new TextSpanDescriptor { Span = span };
        }
    }

    /// <summary>Style calls on one span, in any order; SemiBold draws bold.</summary>
    public class TextSpanDescriptor
    {
        internal TextElement.Span Span;

        TextSpanDescriptor Style(Action<TextStyle> change)
        {
            var before = Span.Style;
            Span.Style = s => before(s).With(change);
            return this;
        }

        public TextSpanDescriptor FontSize(float value) { return Style(s => s.Size = value); }

        public TextSpanDescriptor Bold() { return Style(s => s.IsBold = true); }

        public TextSpanDescriptor SemiBold() { return Bold(); }

        public TextSpanDescriptor Italic() { return Style(s => s.IsItalic = true); }

        public TextSpanDescriptor FontColor(string hex) { return Style(s => s.Color = hex); }
    }

    public static class ContainerExtensions
    {
        static T Set<T>(this IContainer container, T child) where T : Element
        {
            ((Container)container).Child = child;
            return child;
        }

        static IContainer Align(IContainer container, double? horizontal, double? vertical)
        {
            return container.Set(new AlignElement { Horizontal = horizontal, Vertical = vertical });
        }

        public static IContainer AlignCenter(this IContainer container) { return Align(container, 0.5, null); }

        public static IContainer AlignMiddle(this IContainer container) { return Align(container, null, 0.5); }

        public static IContainer AlignBottom(this IContainer container) { return Align(container, null, 1); }

        public static IContainer Padding(this IContainer container, float value, Unit unit = Unit.Point)
        {
            var points = value.ToPoints(unit);
            return container.Set(new PaddingElement { Left = points, Top = points, Right = points, Bottom = points });
        }

        public static IContainer PaddingTop(this IContainer container, float value)
        {
            return container.Set(new PaddingElement { Top = value });
        }

        public static IContainer PaddingBottom(this IContainer container, float value, Unit unit = Unit.Point)
        {
            return container.Set(new PaddingElement { Bottom = value.ToPoints(unit) });
        }

        public static IContainer Border(this IContainer container, float width)
        {
            return container.Set(new DecorationElement { BorderWidth = width });
        }

        public static IContainer Background(this IContainer container, string hex)
        {
            return container.Set(new DecorationElement { Background = hex });
        }

        /// <summary>Keeps content from repeating across pages; on one page it changes nothing.</summary>
        public static IContainer ShowOnce(this IContainer container) { return container; }

        public static IContainer MinWidth(this IContainer container, float value)
        {
            return container.Set(new SizeElement { MinWidth = value });
        }

        public static IContainer MinHeight(this IContainer container, float value, Unit unit = Unit.Point)
        {
            return container.Set(new SizeElement { MinHeight = value.ToPoints(unit) });
        }

        public static IContainer Height(this IContainer container, float value)
        {
            return container.Set(new SizeElement { FixedHeight = value });
        }

        public static IContainer ExtendVertical(this IContainer container)
        {
            return container.Set(new SizeElement { ExtendVertical = true });
        }

        public static IContainer DefaultTextStyle(this IContainer container, Func<TextStyle, TextStyle> handler)
        {
            return container.Set(new StyleElement { Change = handler });
        }

        public static IContainer Element(this IContainer container, Func<IContainer, IContainer> handler)
        {
            return handler(container);
        }

        public static void Image(this IContainer container, byte[] data, ImageScaling scaling = ImageScaling.FitWidth)
        {
            container.Set(new ImageElement { Data = data, Scaling = scaling });
        }

        public static void Row(this IContainer container, Action<RowDescriptor> handler)
        {
            var row = new RowDescriptor();
            handler(row);
            container.Set(row.Row);
        }

        public static void Column(this IContainer container, Action<ColumnDescriptor> handler)
        {
            var column = new ColumnDescriptor();
            handler(column);
            container.Set(column.Column);
        }

        public static void Table(this IContainer container, Action<TableDescriptor> handler)
        {
            var table = new TableDescriptor();
            handler(table);
            container.Set(table.Table);
        }

        public static TextSpanDescriptor Text(this IContainer container, string text)
        {
            var descriptor = new TextDescriptor();
            container.Set(descriptor.Text);
            return descriptor.Span(text);
        }

        public static void Text(this IContainer container, Action<TextDescriptor> handler)
        {
            var descriptor = new TextDescriptor();
            handler(descriptor);
            container.Set(descriptor.Text);
        }
    }
}
