/*
 * Lays out a tensile test report that compares several tests and writes it as an A4 PDF using the
 * QuestPDF fluent API. The report has a header with a title and logo, a product and test info
 * table, the chart image, and a results table with one row per test plus an average row. The
 * layout reads its values from instance fields of Report_Generator (client_name, thickness,
 * chartImage, file_name and others), so callers must set those before calling. The finished
 * document is stored in the shared pdfReport field and then saved to the given path.
 */
using System;
using System.Drawing;
using QuestPDF.Helpers;
using QuestPDF.Infrastructure;
using QuestPDF.Fluent;
using QuestPDF;

namespace ZaltaDor.Modules
{
    public partial class Report_Generator
    {
        /// <summary>
        /// The four arrays run in parallel: each of the first elongPercentLoad.Length - 1 entries
        /// is one test, and each array's own last element is shown as the average. For example,
        /// with four elements per array, rows "Test 1" to "Test 3" come from indexes 0 to 2 and the
        /// average comes from index 3.
        /// </summary>
        public void GeneratePDFReportMultiTest(string FileLocation, string[] maxload, string[] breakLoad, string[] elongPercentLoad, string[] elongPercentBreak)
        {
            pdfReport = Document.Create(report =>
            {
                report.Page(page =>
                {
                    page.Size(PageSizes.A4);
                    // A 5 mm margin on each side leaves 200 mm of usable width on the 210 mm A4
                    // page.
                    page.Margin(5, Unit.Millimetre);
                    page.PageColor("#ffffff");
                    page.DefaultTextStyle(x => x.FontSize(10));

                    // The title takes whatever width the 45-point logo column leaves free.
                    page.Header().AlignCenter().AlignMiddle().Padding(10).Row(row =>
                        {
                            row.RelativeItem().AlignCenter().DefaultTextStyle(x => x.FontSize(18))
                            .Text("UNIVERSAL TENSILE MACHINE TEST REPORT");
                            // ImageToByte turns the embedded logo resource into bytes so QuestPDF
                            // can draw it.
                            row.ConstantItem(45).Image(ImageToByte(Properties.Resources.logo_ixrora));
                        });

                    page.Content().Column(c =>
                    {
                        // Four fixed columns add up to 18 cm, which fits inside the 20 cm content
                        // width.
                        c.Item().AlignCenter().Table(table =>
                        {
                            // Define Column width.
                            table.ColumnsDefinition(col =>
                            {
                                col.ConstantColumn(5, unit: Unit.Centimetre);
                                col.ConstantColumn(4, unit: Unit.Centimetre);
                                col.ConstantColumn(5, unit: Unit.Centimetre);
                                col.ConstantColumn(4, unit: Unit.Centimetre);

                            });

                            // Define block header:
                            table.Cell().Row(1).ColumnSpan(4).Element(Block).Text("Product Info").FontSize(11).Bold();


                            // Define Block Grey
                            table.Cell().Row(2).Column(1).Element(BlockGrey).Text("Client Name").SemiBold();
                            // Cell values come straight from instance fields, so they show
                            // whatever was stored on this object before the call.
                            table.Cell().Row(2).Column(2).Element(BlockGrey).Text(client_name);
                            table.Cell().Row(2).Column(3).Element(BlockGrey).Text("Thickness (mm)").SemiBold();
                            table.Cell().Row(2).Column(4).Element(BlockGrey).Text(thickness);

                            // Define Block White
                            table.Cell().Row(3).Column(1).Element(BlockWhite).Text("Specimen").SemiBold();
                            table.Cell().Row(3).Column(2).Element(BlockWhite).Text(specimen);
                            table.Cell().Row(3).Column(3).Element(BlockWhite).Text("Width/Dia (mm)").SemiBold();
                            table.Cell().Row(3).Column(4).Element(BlockWhite).Text(width);

                            table.Cell().Row(4).Column(1).Element(BlockWhite).Text("Area (mm*mm)").SemiBold();
                            table.Cell().Row(4).Column(2).Element(BlockWhite).Text(area);
                            table.Cell().Row(4).Column(3).Element(BlockGrey).Text("Length (mm)").SemiBold();
                            table.Cell().Row(4).Column(4).Element(BlockGrey).Text(length);


                            // Define Block Header :
                            table.Cell().Row(5).ColumnSpan(4).Element(Block).Text("Miscellaneous Info").FontSize(11).Bold();

                            table.Cell().Row(6).Column(1).Element(BlockGrey).Text("Date/Time").SemiBold();
                            table.Cell().Row(6).Column(2).Element(BlockGrey).Text(date);
                            table.Cell().Row(6).Column(3).Element(BlockWhite).Text("Time").SemiBold();
                            table.Cell().Row(6).Column(4).Element(BlockWhite).Text(time);

                            table.Cell().Row(7).Column(1).Element(BlockGrey).Text("Max Load (kgf)").SemiBold();
                            table.Cell().Row(7).Column(2).Element(BlockGrey).Text(MaxLoad);
                            table.Cell().Row(7).Column(3).Element(BlockGrey).Text("Speed (mm/min)").SemiBold();
                            table.Cell().Row(7).Column(4).Element(BlockGrey).Text(test_Speed);

                            table.Cell().Row(8).Column(1).Element(BlockWhite).Text("Max Ext. (mm)").SemiBold();
                            table.Cell().Row(8).Column(2).Element(BlockWhite).Text(max_Extension);
                            table.Cell().Row(8).Column(3).Element(BlockWhite).Text("Material Structure").SemiBold();
                            table.Cell().Row(8).Column(4).Element(BlockWhite).Text(materialStructure);

                            // define block header
                            table.Cell().Row(9).ColumnSpan(4).Element(Block).Text("Tensile").FontSize(11).Bold();

                            // Define graph image here
                            table.Cell().Row(10).ColumnSpan(4).Element(BlockWhite).Image(ImageToByte(chartImage));


                            // define block header
                            table.Cell().Row(11).ColumnSpan(4).Element(Block).Text("Analysis Result").FontSize(11).Bold();
                        });

                        // Five columns of 2 + 4 × 4 = 18 cm give this table the same width as the
                        // table above, so the two line up when both are centred.
                        c.Item().AlignCenter().Table(table =>
                        {
                            // Define Column width.
                            table.ColumnsDefinition(col =>
                            {
                                col.ConstantColumn(2, unit: Unit.Centimetre);
                                col.ConstantColumn(4, unit: Unit.Centimetre);
                                col.ConstantColumn(4, unit: Unit.Centimetre);
                                col.ConstantColumn(4, unit: Unit.Centimetre);
                                col.ConstantColumn(4, unit: Unit.Centimetre);
                            });



                            // TEST, PEAK LOAD, BREAK LOAD, ELONGATION % AND %AGE OF BREAK
                            table.Cell().Row(1).Column(1).Element(Block).Text("Test").Italic();
                            table.Cell().Row(1).Column(2).Element(Block).Text("Peak Load  (Kgf/N)").Italic();
                            table.Cell().Row(1).Column(3).Element(Block).Text("Break Load  (Kgf/N)").Italic();
                            table.Cell().Row(1).Column(4).Element(Block).Text("Elongation % at Peak Load").Italic();
                            table.Cell().Row(1).Column(5).Element(Block).Text("Elongation % at Break").Italic();

                            // Row numbering starts at 2 because row 1 holds the column headings;
                            // the row index is uint because the QuestPDF Row call takes that type.
                            uint looprow = 2;
                            // The bound stops one short of the length, which keeps the last
                            // element for the average row. maxload and breakLoad are indexed with
                            // the same i, so they need at least as many elements as
                            // elongPercentLoad.
                            for (int i = 0; i < (elongPercentLoad.Length - 1); i++)
                            {
                                // The label is looprow - 1, which equals i + 1, so the tests are
                                // numbered from 1.
                                table.Cell().Row(looprow).Column(1).Element(Block).Text("Test " + (looprow - 1));
                                table.Cell().Row(looprow).Column(2).Element(Block).Text(maxload[i]);
                                table.Cell().Row(looprow).Column(3).Element(Block).Text(breakLoad[i]);
                                table.Cell().Row(looprow).Column(4).Element(Block).Text(elongPercentLoad[i]);
                                table.Cell().Row(looprow).Column(5).Element(Block).Text(elongPercentBreak[i]);
                                looprow++;
                            }
                            // When the loop ends, looprow equals the number of tests plus 2, so
                            // the average row sits directly under the last test. With three tests
                            // it lands on row 5.
                            table.Cell().Row(looprow).Column(1).Element(Block).Text("Average").Bold();
                            // Each column reads the last element of its own array, so each average
                            // is taken from that array's own length rather than from the loop
                            // bound.
                            table.Cell().Row(looprow).Column(2).Element(Block).Text(maxload[maxload.Length - 1]).Italic().Bold();
                            table.Cell().Row(looprow).Column(3).Element(Block).Text(breakLoad[breakLoad.Length - 1]).Italic().Bold();
                            table.Cell().Row(looprow).Column(4).Element(Block).Text(elongPercentLoad[elongPercentLoad.Length - 1]).Italic().Bold();
                            table.Cell().Row(looprow).Column(5).Element(Block).Text(elongPercentBreak[elongPercentBreak.Length - 1]).Italic().Bold();
                        });

                        //Footer
                        // Define Block FOOTER
                        // EXTEND TO PAGE BELOW
                        c.Item().ExtendVertical().AlignBottom().PaddingBottom(25).Row(row =>
                        {
                            row.RelativeItem().DefaultTextStyle(x => x.FontSize(9)).Text("File Name: " + file_name);
                            // A fixed 55-point slot keeps "Signature" at the right edge while the
                            // file name takes the remaining width.
                            row.ConstantItem(55).Text("Signature");
                        });
                    });

                    // The page footer sits below the content area and shows the application
                    // version read from global_data.
                    page.Footer().AlignCenter().Text(x =>
                    {
                        x.DefaultTextStyle(xi => xi.FontSize(8));
                        x.Span("Zaltador Ver." + global_data.AppVersion);
                    });

                });
            });

            // Rendering happens here, and the PDF is written to FileLocation.
            pdfReport.GeneratePdf(FileLocation);

        }
    }
}
