/*
 * Builds a one-page A4 tensile test report with QuestPDF and writes it to the given path. The
 * report fills in from fields that the rest of the partial class sets: the specimen details, test
 * conditions, load and elongation results, a chart image and a file name. The finished document is
 * stored in the shared pdfReport field and then saved. Three of the analysis values are computed
 * here by parsing the load and area strings as doubles. The other values are printed exactly as
 * they are stored.
 */
using System;
using System.Drawing;
using System.IO;
using System.Security.Cryptography;
using System.Text.Json;
using System.Windows.Forms;
using ZaltaDor.Properties;
using QuestPDF.Infrastructure;
using QuestPDF.Fluent;
using QuestPDF.Helpers;

namespace ZaltaDor.Modules
{
    public partial class Report_Generator
    {
        /// <summary>
        /// All input comes from instance fields, so they must be set before this call. FileLocation
        /// is used only as the output path for GeneratePdf.
        /// </summary>
        public void GeneratePDFReportSingleTest(string FileLocation)
        {

            // The result is kept in the pdfReport field rather than a local variable, so other
            // members of the class can use the last built report after this method returns.
            pdfReport = Document.Create(container =>
            {
                container.Page(page =>
                {
                    // Size
                    page.Size(PageSizes.A4);
                    // Margin
                    page.Margin(5, Unit.Millimetre);
                    // Page Color;
                    page.PageColor("#ffffff");
                    // Default Text Style
                    page.DefaultTextStyle(x => x.FontSize(10));

                    // The title is a relative item, so it takes whatever width is left after the
                    // fixed 45-unit logo slot on its right.
                    page.Header().AlignMiddle().AlignCenter().Padding(10).Row(row =>
                    {
                        row.RelativeItem().AlignCenter().DefaultTextStyle(x => x.FontSize(18)).Text("UNIVERSAL TENSILE MACHINE TEST REPORT");
                        // The logo resource goes through ImageToByte, and the result is handed to
                        // QuestPDF's Image element.
                        row.ConstantItem(45).Image(ImageToByte( Resources.logo_ixrora));
                    });

                    // The content is one column with three stacked items: the info table, the
                    // analysis table, and a bottom row for the file name and signature.
                    page.Content().Column(c =>
                    {
                        c.Item().AlignCenter().Table(table =>
                        {
                            // The four fixed widths add up to 18 cm (5+4+5+4). That fits inside
                            // the 20 cm usable A4 width left by the 5 mm margins, so the centred
                            // table does not overflow.
                            table.ColumnsDefinition(col =>
                            {
                                col.ConstantColumn(5, Unit.Centimetre);
                                col.ConstantColumn(4, Unit.Centimetre);
                                col.ConstantColumn(5, Unit.Centimetre);
                                col.ConstantColumn(4, Unit.Centimetre);
                            });

                            //Product Info
                            table.Cell().Row(1).ColumnSpan(4).Element(Block).Text("Product Info").Bold().FontSize(11);

                            // cell 2
                            table.Cell().Row(2).Column(1).Element(BlockGrey).Text("Client Name").SemiBold();
                            // Cells are placed with explicit Row and Column indexes, not in flow
                            // order. Adding a row means renumbering every row below it. The grey
                            // and white blocks form the visual banding.
                            table.Cell().Row(2).Column(2).Element(BlockGrey).Text(client_name);
                            table.Cell().Row(2).Column(3).Element(BlockGrey).Text("Thickness (mm)").SemiBold();
                            table.Cell().Row(2).Column(4).Element(BlockGrey).Text(thickness);

                            // cell 3
                            table.Cell().Row(3).Column(1).Element(BlockWhite).Text("Specimen").SemiBold();
                            table.Cell().Row(3).Column(2).Element(BlockWhite).Text(specimen);
                            table.Cell().Row(3).Column(3).Element(BlockWhite).Text("Width/Dia (mm)").SemiBold();
                            table.Cell().Row(3).Column(4).Element(BlockWhite).Text(width);

                            //cell 4
                            table.Cell().Row(4).Column(1).Element(BlockWhite).Text("Area (mm*mm)").SemiBold();
                            table.Cell().Row(4).Column(2).Element(BlockWhite).Text(area);
                            table.Cell().Row(4).Column(3).Element(BlockGrey).Text("Length (mm)").SemiBold();
                            table.Cell().Row(4).Column(4).Element(BlockGrey).Text(length);

                            //Miscellaneous Info
                            table.Cell().Row(5).ColumnSpan(4).Element(Block).Text("Miscellaneous Info").Bold().FontSize(11);

                            // The value in column 2 is the date field, and the time field sits in
                            // column 4.
                            table.Cell().Row(6).Column(1).Element(BlockGrey).Text("Date/Time").SemiBold();
                            table.Cell().Row(6).Column(2).Element(BlockGrey).Text(date);
                            table.Cell().Row(6).Column(3).Element(BlockWhite).Text("Time").SemiBold();
                            table.Cell().Row(6).Column(4).Element(BlockWhite).Text(time);

                            // This row shows the MaxLoad field as it is stored. The analysis table
                            // instead parses a separate max_load field.
                            table.Cell().Row(7).Column(1).Element(BlockGrey).Text("Max Load (n)").SemiBold();
                            table.Cell().Row(7).Column(2).Element(BlockGrey).Text(MaxLoad);
                            table.Cell().Row(7).Column(3).Element(BlockGrey).Text("Speed (mm/min)").SemiBold();
                            table.Cell().Row(7).Column(4).Element(BlockGrey).Text(test_Speed);

                            table.Cell().Row(8).Column(1).Element(BlockWhite).Text("Max Ext. (mm)").SemiBold();
                            table.Cell().Row(8).Column(2).Element(BlockWhite).Text(max_Extension);
                            table.Cell().Row(8).Column(3).Element(BlockWhite).Text("Material Structure").SemiBold();
                            table.Cell().Row(8).Column(4).Element(BlockWhite).Text(materialStructure);


                            //Tensile Info
                            table.Cell().Row(9).ColumnSpan(4).Element(Block).Text("Tensile").Bold().FontSize(11);
                            // The chart is placed in a single cell that spans all four columns.
                            // Row 11 below contains only the "Analysis Result" heading, and its
                            // rows come from the second table.
                            table.Cell().Row(10).ColumnSpan(4).Element(BlockWhite).Image(ImageToByte(chartImage));

                            //Analysis Report
                            table.Cell().Row(11).ColumnSpan(4).Element(Block).Text("Analysis Result").Bold().FontSize(11);


                        });

                        // This is a separate table because its column layout differs from the
                        // first one. Its widths also total 18 cm (2+8+4+4), so both tables line up
                        // at the same width.
                        c.Item().AlignCenter().Table(table =>
                        {
                            // Column 2 is the widest because it holds the long specification
                            // labels.
                            table.ColumnsDefinition(col =>
                            {
                                col.ConstantColumn(2, Unit.Centimetre);
                                col.ConstantColumn(8, Unit.Centimetre);
                                col.ConstantColumn(4, Unit.Centimetre);
                                col.ConstantColumn(4, Unit.Centimetre);
                            });



                            table.Cell().Row(1).Column(1).Element(Block).Text("S.No.").Italic();
                            table.Cell().Row(1).Column(2).Element(Block).Text("Specification").Italic();
                            table.Cell().Row(1).Column(3).Element(Block).Text("Value").Italic();
                            table.Cell().Row(1).Column(4).Element(Block).Text("Unit").Italic();

                            // Max Load
                            table.Cell().Row(2).Column(1).Element(BlockWhite).Text("1").SemiBold();
                            table.Cell().Row(2).Column(2).Element(BlockWhite).Text("Ultimate Maximum Load");
                            // double.Parse uses the current culture and throws if max_load cannot
                            // be parsed, which stops the whole report. The "#.##" format rounds to
                            // at most two decimals and drops trailing zeros. For example, 1234.567
                            // prints as "1234.57" and 1200 prints as "1200".
                            table.Cell().Row(2).Column(3).Element(BlockWhite).Text(double.Parse(max_load).ToString("#.##"));
                            table.Cell().Row(2).Column(4).Element(BlockWhite).Text("N");

                            // Ultimate tensile strength
                            table.Cell().Row(3).Column(1).Element(BlockGrey).Text("2").SemiBold();
                            table.Cell().Row(3).Column(2).Element(BlockGrey).Text("Ultimate Tensile Strength at Maximum Load");
                            // The load is divided by the area and then by 1000. For example,
                            // max_load "5000" and area "20" give 5000/20 = 250, and 250/1000 =
                            // 0.25. The "#.##" format prints this as ".25" because "#" shows no
                            // leading zero. A zero area does not throw here, because double
                            // division yields infinity.
                            table.Cell().Row(3).Column(3).Element(BlockGrey).Text((double.Parse(max_load) / double.Parse(area)/1000).ToString("#.##"));
                            table.Cell().Row(3).Column(4).Element(BlockGrey).Text("kn/mm2");

                            // Yield Load
                            table.Cell().Row(4).Column(1).Element(BlockWhite).Text("3").SemiBold();
                            table.Cell().Row(4).Column(2).Element(BlockWhite).Text("Yield Load");
                            table.Cell().Row(4).Column(3).Element(BlockWhite).Text(double.Parse(yield_load).ToString("#.##"));
                            table.Cell().Row(4).Column(4).Element(BlockWhite).Text("N");

                            // Ultimate Yield Stress
                            table.Cell().Row(5).Column(1).Element(BlockGrey).Text("4").SemiBold();
                            table.Cell().Row(5).Column(2).Element(BlockGrey).Text("Ultimate Yield Stress");
                            // Yield load divided by area, with no scaling. For example, yield_load
                            // "3000" and area "20" give 150, printed as "150".
                            table.Cell().Row(5).Column(3).Element(BlockGrey).Text((double.Parse(yield_load) / double.Parse(area)).ToString("#.##"));
                            table.Cell().Row(5).Column(4).Element(BlockGrey).Text("M.PA.");

                            // Yield Extension
                            table.Cell().Row(6).Column(1).Element(BlockWhite).Text("5").SemiBold();
                            table.Cell().Row(6).Column(2).Element(BlockWhite).Text("Yield Elongation");
                            // From this row to row 10, the elongation values are printed as stored
                            // strings with no parsing or rounding.
                            table.Cell().Row(6).Column(3).Element(BlockWhite).Text(yield_elongation);
                            table.Cell().Row(6).Column(4).Element(BlockWhite).Text("mm");

                            // Elongation At Break
                            table.Cell().Row(7).Column(1).Element(BlockGrey).Text("6").SemiBold();
                            table.Cell().Row(7).Column(2).Element(BlockGrey).Text("Elongation at Break Load");
                            table.Cell().Row(7).Column(3).Element(BlockGrey).Text(elongation_break_load);
                            table.Cell().Row(7).Column(4).Element(BlockGrey).Text("mm");

                            
                            // Elongation At Break %
                            table.Cell().Row(8).Column(1).Element(BlockWhite).Text("7").SemiBold();
                            table.Cell().Row(8).Column(2).Element(BlockWhite).Text("Elongation % at Break");
                            table.Cell().Row(8).Column(3).Element(BlockWhite).Text(elongation_break);
                            table.Cell().Row(8).Column(4).Element(BlockWhite).Text("%");

                            // Elongation At Max Load
                            table.Cell().Row(9).Column(1).Element(BlockGrey).Text("8").SemiBold();
                            table.Cell().Row(9).Column(2).Element(BlockGrey).Text("Elongation at Maximum Load");
                            table.Cell().Row(9).Column(3).Element(BlockGrey).Text(elongation_max_load);
                            table.Cell().Row(9).Column(4).Element(BlockGrey).Text("mm");

                            // Elongation At Max Load %
                            table.Cell().Row(10).Column(1).Element(BlockWhite).Text("9").SemiBold();
                            table.Cell().Row(10).Column(2).Element(BlockWhite).Text("Elongation % at Maximum Load");
                            table.Cell().Row(10).Column(3).Element(BlockWhite).Text(elongation_max_load_percent);
                            table.Cell().Row(10).Column(4).Element(BlockWhite).Text("%");

                            // Ultimate yield stress at offset
                            table.Cell().Row(11).Column(1).Element(BlockGrey).Text("10").SemiBold();
                            // percent_offset_label is joined directly in front of the label text,
                            // so it should hold just the number, with no percent sign.
                            table.Cell().Row(11).Column(2).Element(BlockGrey).Text(percent_offset_label + "% Offset yeild Strength");
                            // This uses the same yield_load divided by area calculation as row 5,
                            // so both rows always show the same figure.
                            table.Cell().Row(11).Column(3).Element(BlockGrey).Text((double.Parse(yield_load) / double.Parse(area)).ToString("#.##"));
                            table.Cell().Row(11).Column(4).Element(BlockGrey).Text("M.PA.");

                            // if extended gauge present
                            if (extended_gauge_length != "")
                            {

                                // Row 12 is added only when extended_gauge_length is not the empty
                                // string. A null value also passes the check, because null is not
                                // equal to "".
                                table.Cell().Row(12).Column(1).Element(BlockWhite).Text("11").SemiBold();
                                table.Cell().Row(12).Column(2).Element(BlockWhite).Text("Extended Gauge Length %");
                                table.Cell().Row(12).Column(3).Element(BlockWhite).Text(extended_gauge_length);
                                table.Cell().Row(12).Column(4).Element(BlockWhite).Text("%");
                            }
                        });

                        // ExtendVertical lets this item take up the remaining height of the
                        // content area. AlignBottom then pins the file name and signature row near
                        // the bottom of the page, 25 units above the footer, however short the
                        // tables are.
                        c.Item().ExtendVertical().AlignBottom().PaddingBottom(25).Row(row =>
                        {
                            row.RelativeItem().DefaultTextStyle(x => x.FontSize(9)).Text("File Name: " + file_name);

                            // The fixed 55-unit slot keeps the signature label at the right edge,
                            // while the file name takes the remaining width.
                            row.ConstantItem(55).Text("Signature");
                        });

                    });

                    // The footer is separate from the content, so the version line stays at the
                    // page bottom, in 8-point text.
                    page.Footer().AlignCenter().Text(x =>
                    {
                        x.DefaultTextStyle(xi => xi.FontSize(8));
                        x.Span("Zaltador Ver." + global_data.AppVersion);

                    });
                });
            });

            // The PDF is written to FileLocation only at this step. Any exception raised while
            // building the document above means no file is produced.
            pdfReport.GeneratePdf(FileLocation);
        }
    }
}
