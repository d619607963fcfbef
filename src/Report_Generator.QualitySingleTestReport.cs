/*
 * Builds a single-page A4 tensile and elongation test report as a PDF and writes it to the given
 * path. The report is built from the class's fields plus a caller-supplied extradata array. It has
 * a title header, a four-column test-details table and a sample-details table, an optional chart
 * image, an eleven-row results table and a remarks box. A few result values are parsed and
 * rescaled here, while the rest are printed as the stored strings. Everything is laid out through
 * QuestPDF's fluent callbacks and rendered by the final GeneratePdf call.
 */
using ZaltaDor.Modules;
using QuestPDF;
using QuestPDF.Fluent;
using QuestPDF.Helpers;
using QuestPDF.Infrastructure;
using System;
using System.IO;
using System.Drawing;
using System.Windows.Forms.DataVisualization.Charting;
using QuestPDF.Elements;

namespace ZaltaDor.Modules
{
    public partial class Report_Generator
    {
        /// <summary>
        /// extradata must hold at least six entries, since indices 0 to 5 are read directly and a
        /// shorter array throws IndexOutOfRangeException. filePath receives the finished PDF.
        /// </summary>
        public void GeneratePDFReportSingleTest_Custom(string filePath, string[] extradata)
        {
            // Generate the PDF
            Document.Create(container =>
            {
                container.Page(page =>
                {
                    // Margin is in QuestPDF's default unit of points.
                    page.Margin(20);
                    page.Size(PageSizes.A4);
                    page.DefaultTextStyle(x => x.FontSize(10));

                    page.Header()
                        .Column(col =>
                        {
                            col.Item().AlignCenter().Text("QUALITY CONTROL DEPARTMENT").Bold().FontSize(14);
                            col.Item().AlignCenter().Text("TENSILE AND ELONGATION TEST REPORT").Bold().FontSize(12);

                            // This empty item only adds a 10-point gap below the titles.
                            col.Item().PaddingTop(10);
                        });

                    // Spacing(10) puts a gap between every block in this column.
                    page.Content().Column(col =>
                    {
                        col.Spacing(10);
                        // Cells fill the four columns left to right and wrap to a new row every
                        // four cells.
                        col.Item().Table(table =>
                        {
                            table.ColumnsDefinition(columns =>
                            {
                                columns.RelativeColumn(1);
                                columns.RelativeColumn(1);
                                columns.RelativeColumn(1);
                                columns.RelativeColumn(1);
                            });

                            table.Cell().Element(CellStyle).Text("Test Sr No");
                            table.Cell().Element(CellStyle).Text(extradata[0]);
                            table.Cell().Element(CellStyle).Text("Test Date");
                            table.Cell().Element(CellStyle).Text(date);

                            table.Cell().Element(CellStyle).Text("Customer Name");
                            // The customer name spans the other three columns, so this row holds
                            // only two cells. That shifts Customer Code, Test Time and their
                            // values together onto the next row, with Operator Name and Model No
                            // on the row after.
                            table.Cell().ColumnSpan(3).Element(CellStyle).Text(client_name);
                            table.Cell().Element(CellStyle).Text("Customer Code");
                            table.Cell().Element(CellStyle).Text(extradata[1]);

                            table.Cell().Element(CellStyle).Text("Test Time");
                            table.Cell().Element(CellStyle).Text(time);
                            table.Cell().Element(CellStyle).Text("Operator Name");
                            table.Cell().Element(CellStyle).Text(extradata[2]);

                            table.Cell().Element(CellStyle).Text("Model No");
                            table.Cell().Element(CellStyle).Text(extradata[3]);
                        });

                        col.Item().Text("Sample Details").Bold();
                        // This table has fourteen cells, so its last row is half filled with only
                        // the Speed label and value.
                        col.Item().Table(table =>
                        {
                            table.ColumnsDefinition(columns =>
                            {
                                columns.RelativeColumn(1);
                                columns.RelativeColumn(1);
                                columns.RelativeColumn(1);
                                columns.RelativeColumn(1);
                            });
                            table.Cell().Element(CellStyle).Text("Specimen Code");
                            table.Cell().Element(CellStyle).Text(specimen);
                            table.Cell().Element(CellStyle).Text("Ref. Standard");
                            table.Cell().Element(CellStyle).Text(extradata[4]);

                            table.Cell().Element(CellStyle).Text("Grip Length");
                            table.Cell().Element(CellStyle).Text(extradata[5]);
                            table.Cell().Element(CellStyle).Text("Gauge Length");
                            table.Cell().Element(CellStyle).Text(length);

                            table.Cell().Element(CellStyle).Text("Sample Width");
                            table.Cell().Element(CellStyle).Text(width);
                            table.Cell().Element(CellStyle).Text("Sample Thickness");
                            table.Cell().Element(CellStyle).Text(thickness);

                            table.Cell().Element(CellStyle).Text("Speed (mm/min)");
                            table.Cell().Element(CellStyle).Text(test_Speed);
                        });

                        col.Item().Text("Graph View").Bold();

                        // When chartImage is null, the image is skipped but the Graph View heading
                        // above it is still printed.
                        if (chartImage != null)
                        col.Item().Height(200).AlignCenter().Image(ImageToByte(chartImage), ImageScaling.FitArea);

                        col.Item().Text("Obtained Results").Bold();
                        col.Item().Table(table =>
                        {
                            table.ColumnsDefinition(columns =>
                            {
                                // The serial column is a fixed 40 points wide, and the other three
                                // share the remaining width equally.
                                columns.ConstantColumn(40);
                                columns.RelativeColumn();
                                columns.RelativeColumn();
                                columns.RelativeColumn();
                            });


                            // double.Parse uses the current culture and throws on null or
                            // non-numeric text, which ends this method with that exception. For
                            // example, an area of "250" gives 25.
                            double area_cm2 = double.Parse(area)/10;
                            // The max load is divided by the scaled area and then by 10. For
                            // example, a max load of "500" with area_cm2 of 25 gives 2. An area of
                            // "0" does not throw: the division yields Infinity, or NaN if the max
                            // load is also 0.
                            double max_load_N_cm2 = double.Parse(max_load)/area_cm2/10;

                            // This local function captures table, and each call emits one full
                            // four-cell row in column order.
                            void row(string sr, string param, string value, string unit)
                            {
                                table.Cell().Element(CellStyle).Text(sr);
                                table.Cell().Element(CellStyle).Text(param);
                                table.Cell().Element(CellStyle).Text(value);
                                table.Cell().Element(CellStyle).Text(unit);
                            }

                            row("1", "Area", area_cm2.ToString(),"cm²");
                            row("2", "Yield Force", yield_load,"N");
                            row("3", "Yield Elongation", yield_elongation, "mm");
                            row("4", "Break Force", breaking_load,"N");
                            row("5", "Break Elongation", elongation_break_load, "mm");
                            // Both tensile strengths are parsed and divided by 100. For example,
                            // "1500" becomes 15.
                            row("6", "Tensile Strength at Yield", (double.Parse(tensile_strength_yield_load)/100).ToString(), "N/cm²");
                            row("7", "Tensile Strength at Break", (double.Parse(tensile_strength_breaking_load) / 100).ToString(), "N/cm²");
                            row("8", "Tensile Strength at Max", max_load_N_cm2.ToString(), "N/cm²");
                            row("9", "% Elongation", elongation_max_load_percent, "%");
                            // Max force and the remaining rows print the stored strings unchanged.
                            row("10", "Max Force", max_load, "N");
                            row("11", "Max Elongation", elongation_max_load, "mm");


                        });

                        col.Item().PaddingTop(5).Text("Remarks").Bold();
                        // A null or empty remarks value is printed as "Passed".
                        col.Item().Border(1).Padding(5)
                            .Text(string.IsNullOrEmpty(remarks) ? "Passed" : remarks);
                    });

                    page.Footer()
                        .AlignCenter()
                        .Text(x => x.Span("Generated by ZaltaDor"));
                });
            }).GeneratePdf(filePath);
        }
    }
}
