// Stand-in for QuestPDF: the layout elements. Each element tells the size it wants in the space
// it is offered (Measure) and draws itself into the box its parent gives it (Draw); text styles
// are handed down from the nearest DefaultTextStyle.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using PdfSharp.Drawing;
using QuestPDF.Drawing;
using QuestPDF.Infrastructure;

namespace QuestPDF.Elements
{
    public abstract class Element
    {
        internal abstract XSize Measure(XSize space, TextStyle style);

        internal abstract void Draw(Canvas canvas, XRect box, TextStyle style);
    }

    /// <summary>A slot holding one child; an empty slot takes no room.</summary>
    public class Container : Element, IContainer
    {
        internal Element Child;

        internal override XSize Measure(XSize space, TextStyle style)
        {
            return Child == null ? new XSize(0, 0) : Child.Measure(space, style);
        }

        internal override void Draw(Canvas canvas, XRect box, TextStyle style)
        {
            Child?.Draw(canvas, box, style);
        }
    }

    class PaddingElement : Container
    {
        internal double Left, Top, Right, Bottom;

        XRect Inner(XRect box)
        {
            return new XRect(box.X + Left, box.Y + Top, Math.Max(0, box.Width - Left - Right), Math.Max(0, box.Height - Top - Bottom));
        }

        internal override XSize Measure(XSize space, TextStyle style)
        {
            var inner = base.Measure(Inner(new XRect(space)).Size, style);
            return new XSize(inner.Width + Left + Right, inner.Height + Top + Bottom);
        }

        internal override void Draw(Canvas canvas, XRect box, TextStyle style)
        {
            base.Draw(canvas, Inner(box), style);
        }
    }

    /// <summary>Places the child at its own size in the box: 0 start, 0.5 centre, 1 end.</summary>
    class AlignElement : Container
    {
        internal double? Horizontal, Vertical;

        internal override void Draw(Canvas canvas, XRect box, TextStyle style)
        {
            var size = base.Measure(box.Size, style);
            var width = Horizontal.HasValue ? Math.Min(size.Width, box.Width) : box.Width;
            var height = Vertical.HasValue ? Math.Min(size.Height, box.Height) : box.Height;
            base.Draw(canvas, new XRect(box.X + (box.Width - width) * (Horizontal ?? 0), box.Y + (box.Height - height) * (Vertical ?? 0), width, height), style);
        }
    }

    /// <summary>A background fill under the child, or a frame over it (width 0: none).</summary>
    class DecorationElement : Container
    {
        internal string Background;
        internal double BorderWidth;

        internal override void Draw(Canvas canvas, XRect box, TextStyle style)
        {
            if (Background != null)
                canvas.Fill(box, Background);
            base.Draw(canvas, box, style);
            if (BorderWidth > 0)
                canvas.Frame(box, BorderWidth);
        }
    }

    /// <summary>MinWidth, MinHeight, Height, and ExtendVertical (all the height offered).</summary>
    class SizeElement : Container
    {
        internal double MinWidth, MinHeight;
        internal double? FixedHeight;
        internal bool ExtendVertical;

        internal override XSize Measure(XSize space, TextStyle style)
        {
            var inner = base.Measure(new XSize(space.Width, FixedHeight ?? space.Height), style);
            var height = ExtendVertical ? space.Height : FixedHeight ?? Math.Max(inner.Height, MinHeight);
            return new XSize(Math.Max(inner.Width, MinWidth), height);
        }

        internal override void Draw(Canvas canvas, XRect box, TextStyle style)
        {
            base.Draw(canvas, new XRect(box.X, box.Y, box.Width, FixedHeight ?? box.Height), style);
        }
    }

    class StyleElement : Container
    {
        internal Func<TextStyle, TextStyle> Change;

        internal override XSize Measure(XSize space, TextStyle style)
        {
            return base.Measure(space, Change(style));
        }

        internal override void Draw(Canvas canvas, XRect box, TextStyle style)
        {
            base.Draw(canvas, box, Change(style));
        }
    }

    class TextElement : Element
    {
        internal class Span
        {
            internal string Text;
            internal Func<TextStyle, TextStyle> Style = s => s;
        }

        class Word
        {
            internal string Text;
            internal XFont Font;
            internal string Color;
            internal double Width, Space;
        }

        internal readonly List<Span> Spans = new List<Span>();
        internal Func<TextStyle, TextStyle> DefaultStyle = s => s;

        /// <summary>Lines of words, wrapped at spaces to the width.</summary>
        List<List<Word>> Lines(double width, TextStyle style)
        {
            var lines = new List<List<Word>> { new List<Word>() };
            double used = 0;
            foreach (var span in Spans)
            {
                var spanStyle = span.Style(DefaultStyle(style));
                var font = Canvas.Font(spanStyle);
                var space = Canvas.Measurer.MeasureString(" ", font).Width;
                // Only spaces split words in this stub, so a newline inside span text starts no
                // new line. QuestPDF, unlike this stub, breaks the line at a newline.
                foreach (var text in (span.Text ?? "").Split(' '))
                {
                    var word = new Word { Text = text, Font = font, Color = spanStyle.Color, Width = Canvas.Measurer.MeasureString(text, font).Width, Space = space };
                    var line = lines[lines.Count - 1];
                    if (line.Count > 0 && used + space + word.Width > width + 0.01)
                    {
                        lines.Add(line = new List<Word>());
                        used = 0;
                    }
                    used += (line.Count > 0 ? space : 0) + word.Width;
                    line.Add(word);
                }
            }
            return lines;
        }

        static double LineWidth(List<Word> line)
        {
            return line.Sum(w => w.Width + w.Space) - (line.Count > 0 ? line[0].Space : 0);
        }

        static double LineHeight(List<Word> line)
        {
            return line.Count == 0 ? 0 : line.Max(w => w.Font.GetHeight());
        }

        internal override XSize Measure(XSize space, TextStyle style)
        {
            var lines = Lines(space.Width, style);
            return new XSize(lines.Max(LineWidth), lines.Sum(LineHeight));
        }

        internal override void Draw(Canvas canvas, XRect box, TextStyle style)
        {
            var y = box.Y;
            foreach (var line in Lines(box.Width, style))
            {
                var x = box.X;
                foreach (var word in line)
                {
                    if (word != line[0])
                        x += word.Space;
                    canvas.Graphics.DrawString(word.Text, word.Font, new XSolidBrush(Canvas.Color(word.Color)), x, y, XStringFormats.TopLeft);
                    x += word.Width;
                }
                y += LineHeight(line);
            }
        }
    }

    /// <summary>PNG or JPEG bytes, as wide as the box and as tall as the aspect ratio makes it;
    /// with FitArea fitted inside both the width and the height.</summary>
    class ImageElement : Element
    {
        internal byte[] Data;
        internal ImageScaling Scaling;
        XImage image;

        internal override XSize Measure(XSize space, TextStyle style)
        {
            if (image == null)
                image = XImage.FromStream(new MemoryStream(Data));
            var ratio = (double)image.PixelHeight / image.PixelWidth;
            var width = Scaling == ImageScaling.FitArea ? Math.Min(space.Width, space.Height / ratio) : space.Width;
            return new XSize(width, width * ratio);
        }

        internal override void Draw(Canvas canvas, XRect box, TextStyle style)
        {
            var size = Measure(box.Size, style);
            canvas.Graphics.DrawImage(image, box.X, box.Y, size.Width, size.Height);
        }
    }

    /// <summary>Column or row widths: constant ones take their width, relative ones share the
    /// rest by weight.</summary>
    class Widths
    {
        internal readonly List<KeyValuePair<bool, double>> Items = new List<KeyValuePair<bool, double>>();

        internal void Add(bool constant, double size)
        {
            Items.Add(new KeyValuePair<bool, double>(constant, size));
        }

        double Fixed => Items.Where(i => i.Key).Sum(i => i.Value);
        double Relative => Items.Where(i => !i.Key).Sum(i => i.Value);

        internal double[] Of(double width)
        {
            return Items.Select(i => i.Key ? i.Value : Math.Max(0, width - Fixed) * i.Value / Relative).ToArray();
        }

        internal double Total(double width)
        {
            return Relative > 0 ? Math.Max(width, Fixed) : Fixed;
        }
    }

    class RowElement : Element
    {
        internal readonly Widths Widths = new Widths();
        internal readonly List<Container> Items = new List<Container>();

        internal override XSize Measure(XSize space, TextStyle style)
        {
            var widths = Widths.Of(space.Width);
            var height = Items.Select((item, i) => item.Measure(new XSize(widths[i], space.Height), style).Height).DefaultIfEmpty(0).Max();
            return new XSize(Widths.Total(space.Width), height);
        }

        internal override void Draw(Canvas canvas, XRect box, TextStyle style)
        {
            var widths = Widths.Of(box.Width);
            var x = box.X;
            for (int i = 0; i < Items.Count; i++)
            {
                Items[i].Draw(canvas, new XRect(x, box.Y, widths[i], box.Height), style);
                x += widths[i];
            }
        }
    }

    /// <summary>Items top-down with the spacing between them; each item is offered the height
    /// left below the ones before it.</summary>
    class ColumnElement : Element
    {
        internal readonly List<Container> Items = new List<Container>();
        internal double Spacing;

        internal override XSize Measure(XSize space, TextStyle style)
        {
            double y = 0, width = 0;
            foreach (var item in Items)
            {
                if (item != Items[0])
                    y += Spacing;
                var size = item.Measure(new XSize(space.Width, Math.Max(0, space.Height - y)), style);
                y += size.Height;
                width = Math.Max(width, size.Width);
            }
            return new XSize(width, y);
        }

        internal override void Draw(Canvas canvas, XRect box, TextStyle style)
        {
            var y = box.Y;
            foreach (var item in Items)
            {
                if (item != Items[0])
                    y += Spacing;
                // Once items pass the bottom, the height offered falls to zero, yet each item is
                // still drawn at its measured height and runs past the box. QuestPDF instead moves
                // content that does not fit onto the next page.
                var height = item.Measure(new XSize(box.Width, Math.Max(0, box.Bottom - y)), style).Height;
                item.Draw(canvas, new XRect(box.X, y, box.Width, height), style);
                y += height;
            }
        }
    }

    /// <summary>
    /// Cells go to their Row and Column, or without them to the next free slot left to right,
    /// wrapping; a row is as tall as its tallest cell, and every cell fills its whole slot.
    /// </summary>
    class TableElement : Element
    {
        internal readonly Widths Columns = new Widths();
        internal readonly List<Table.TableCell> Cells = new List<Table.TableCell>();

        void Place()
        {
            var taken = new HashSet<KeyValuePair<uint, uint>>();
            uint count = (uint)Columns.Items.Count, nextRow = 1, nextColumn = 1;
            Func<uint, uint, uint, bool> free = (row, column, span) =>
                column + span - 1 <= count && Enumerable.Range((int)column, (int)span).All(c => !taken.Contains(new KeyValuePair<uint, uint>(row, (uint)c)));
            foreach (var cell in Cells)
            {
                uint row = cell.RowNumber ?? nextRow, column = cell.ColumnNumber ?? (cell.RowNumber.HasValue ? 1 : nextColumn);
                while (!cell.ColumnNumber.HasValue && !free(row, column, cell.Span))
                {
                    if (column + cell.Span <= count)
                        column++;
                    else if (cell.RowNumber.HasValue)
                        break;
                    else
                    {
                        row++;
                        column = 1;
                    }
                }
                for (uint c = column; c < column + cell.Span; c++)
                    taken.Add(new KeyValuePair<uint, uint>(row, c));
                cell.PlacedRow = row;
                cell.PlacedColumn = column;
                nextRow = row;
                nextColumn = column + cell.Span;
            }
        }

        /// <summary>Column offsets and widths, row offsets and heights.</summary>
        void Grid(XSize space, TextStyle style, out double[] x, out double[] width, out double[] y, out double[] height)
        {
            Place();
            var widths = Columns.Of(space.Width);
            var offsets = x = new double[widths.Length + 1];
            for (int i = 0; i < widths.Length; i++)
                x[i + 1] = x[i] + widths[i];
            var rows = Cells.Select(c => (int)c.PlacedRow).DefaultIfEmpty(0).Max();
            width = Cells.Select(c => offsets[Math.Min(widths.Length, c.PlacedColumn - 1 + c.Span)] - offsets[c.PlacedColumn - 1]).ToArray();
            height = new double[rows + 1];
            for (int i = 0; i < Cells.Count; i++)
                height[Cells[i].PlacedRow] = Math.Max(height[Cells[i].PlacedRow], Cells[i].Measure(new XSize(width[i], space.Height), style).Height);
            y = new double[rows + 1];
            for (int r = 2; r <= rows; r++)
                y[r] = y[r - 1] + height[r - 1];
        }

        internal override XSize Measure(XSize space, TextStyle style)
        {
            double[] x, width, y, height;
            Grid(space, style, out x, out width, out y, out height);
            return new XSize(Columns.Total(space.Width), height.Sum());
        }

        internal override void Draw(Canvas canvas, XRect box, TextStyle style)
        {
            double[] x, width, y, height;
            Grid(box.Size, style, out x, out width, out y, out height);
            for (int i = 0; i < Cells.Count; i++)
            {
                var cell = Cells[i];
                cell.Draw(canvas, new XRect(box.X + x[cell.PlacedColumn - 1], box.Y + y[cell.PlacedRow], width[i], height[cell.PlacedRow]), style);
            }
        }
    }
}

namespace QuestPDF.Elements.Table
{
    /// <summary>A table cell: Row, Column and ColumnSpan in any order, then a container.</summary>
    public class TableCell : Container
    {
        internal uint? RowNumber, ColumnNumber;
        internal uint Span = 1;
        internal uint PlacedRow, PlacedColumn;

        public TableCell Row(uint value)
        {
            RowNumber = value;
            return this;
        }

        public TableCell Column(uint value)
        {
            ColumnNumber = value;
            return this;
        }

        public TableCell ColumnSpan(uint value)
        {
            Span = value;
            return this;
        }
    }
}
