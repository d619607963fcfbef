/*
 * Builds a one-page A4 compression test report with QuestPDF and writes it to a PDF file. The
 * single method stores the document definition in the shared pdfReport field and then renders it.
 * The report has a header with title and logo, then a product and test info table with the chart
 * image, then a results table, then a file name and signature line, then a version footer. Every
 * printed value is read from the unqualified members it names, not from parameters, so they must
 * be filled before the call.
 */
using ComponentFactory.Krypton.Toolkit;
using QuestPDF.Fluent;
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;
using static global_data;

namespace ZaltaDor.Modules
{
    public partial class Report_Generator
    {
        /// <summary>
        /// FileLocation is the only input and is passed straight to GeneratePdf as the output path.
        /// Everything else on the page comes from members of this class or of global_data, so
        /// callers set those first.
        /// </summary>
        public void Generate_Compression_PDFReportSingleTest(string FileLocation)
        {
            // The lambda is stored in the returned document and composed while GeneratePdf runs.
            // So the member values shown in the report are the ones current at the last line of
            // this method. The result overwrites pdfReport, so an earlier report held there is
            // replaced.
            pdfReport = QuestPDF.Fluent.Document.Create(container =>
            {
                container.Page(page =>
                {
                    page.Size(QuestPDF.Helpers.PageSizes.A4);
                    // With 5 mm margins on each side, the 210 mm A4 width leaves 200 mm for
                    // content. Both tables below are 180 mm wide, so they fit with room to spare.
                    page.Margin(5, QuestPDF.Infrastructure.Unit.Millimetre);
                    page.PageColor("#ffffff");
                    page.DefaultTextStyle(x => x.FontSize(10));

                    //HEADER................................
                    page.Header().AlignCenter().AlignMiddle().Padding(10).Row(row =>
                    {
                        row.RelativeItem().AlignCenter().DefaultTextStyle(x => x.FontSize(18)).Text("UNIVERSAL TENSILE MACHINE TEST REPORT");
                        // The logo resource and the chart are turned into byte arrays by
                        // ImageToByte, because Image here is given bytes rather than a
                        // System.Drawing image. The 45-point constant item fixes the logo width,
                        // and the title takes the rest of the row.
                        row.ConstantItem(45).Image(ImageToByte(ZaltaDor.Properties.Resources.logo_ixrora));
                    });

                    // CONTENT.................................
                    page.Content().Column(c =>
                    {
                        // TABLE 1   PART 1 .................................
                        c.Item().AlignCenter().Table(table =>
                        {

                            // The four fixed columns are 5 + 4 + 5 + 4 = 18 cm. Widening any of
                            // them past the 20 cm content width would make the table too wide for
                            // the page.
                            table.ColumnsDefinition(col =>
                            {
                                col.ConstantColumn(5, QuestPDF.Infrastructure.Unit.Centimetre);
                                col.ConstantColumn(4, QuestPDF.Infrastructure.Unit.Centimetre);
                                col.ConstantColumn(5, QuestPDF.Infrastructure.Unit.Centimetre);
                                col.ConstantColumn(4, QuestPDF.Infrastructure.Unit.Centimetre);

                            });

                            // Cells are placed by explicit Row and Column numbers, so their screen
                            // position does not depend on call order. Reusing a row and column
                            // pair would make two cells collide. Section headings span all four
                            // columns.
                            table.Cell().Row(1).ColumnSpan(4).Element(Block).Text("Product Info").Bold().FontSize(11);

                            table.Cell().Row(2).Column(1).Element(BlockGrey).Text("Client Name").SemiBold();
                            // Each row pairs a semibold label with its value, two label and value
                            // pairs per row. BlockGrey and BlockWhite are chosen per row to shade
                            // the rows.
                            table.Cell().Row(2).Column(2).Element(BlockGrey).Text(client_name);

                            table.Cell().Row(2).Column(3).Element(BlockGrey).Text("Thickness (mm)").SemiBold();
                            table.Cell().Row(2).Column(4).Element(BlockGrey).Text(thickness);


                            table.Cell().Row(3).Column(1).Element(BlockWhite).Text("Specimen").SemiBold();
                            table.Cell().Row(3).Column(2).Element(BlockWhite).Text(specimen);

                            table.Cell().Row(3).Column(3).Element(BlockWhite).Text("Width/Dia (mm)").SemiBold();
                            table.Cell().Row(3).Column(4).Element(BlockWhite).Text(width);

                            table.Cell().Row(4).Column(1).Element(BlockWhite).Text("Area (mm*mm)").SemiBold();
                            table.Cell().Row(4).Column(2).Element(BlockWhite).Text(area);

                            table.Cell().Row(4).Column(3).Element(BlockGrey).Text("Length (mm)").SemiBold();
                            table.Cell().Row(4).Column(4).Element(BlockGrey).Text(length);


                            table.Cell().Row(5).ColumnSpan(4).Element(Block).Text("Miscellaneous Info").Bold().FontSize(11);

                            table.Cell().Row(6).Column(1).Element(BlockGrey).Text("Date/Time").SemiBold();
                            table.Cell().Row(6).Column(2).Element(BlockGrey).Text(date);

                            table.Cell().Row(6).Column(3).Element(BlockWhite).Text("Time").SemiBold();
                            table.Cell().Row(6).Column(4).Element(BlockWhite).Text(time);


                            table.Cell().Row(7).Column(1).Element(BlockGrey).Text("Max Load (kgf)").SemiBold();
                            table.Cell().Row(7).Column(2).Element(BlockGrey).Text(MaxLoad);
                            table.Cell().Row(7).Column(3).Element(BlockGrey).Text("Speed (mm/min)").SemiBold();
                            table.Cell().Row(7).Column(4).Element(BlockGrey).Text(test_Speed);

                            table.Cell().Row(8).Column(1).Element(BlockWhite).Text("Max Deformation. (mm)").SemiBold();
                            table.Cell().Row(8).Column(2).Element(BlockWhite).Text(max_Extension);
                            table.Cell().Row(8).Column(3).Element(BlockWhite).Text("Material Structure").SemiBold();
                            table.Cell().Row(8).Column(4).Element(BlockWhite).Text(materialStructure);

                            table.Cell().Row(9).ColumnSpan(4).Element(Block).Text("Compression").Bold().FontSize(11);

                            // The chart image fills a full-width row between the Compression
                            // heading and the Analysis Result heading. Its height follows the
                            // image, which pushes the tables below it down.
                            table.Cell().Row(10).ColumnSpan(4).Element(BlockWhite).Image(ImageToByte(chartImage));

                            // This heading closes the first table. The results it introduces are
                            // in the second table, which starts directly after it in the column.
                            table.Cell().Row(11).ColumnSpan(4).Element(Block).Text("Analysis Result").Bold().FontSize(11);

                        });


                        // TABLE2 .................
                        c.Item().AlignCenter().Table(table =>
                        {
                            // 2 + 8 + 4 + 4 = 18 cm, the same total width as the first table.
                            // Because both are centred, their left and right edges line up.
                            table.ColumnsDefinition(col =>
                            {
                                col.ConstantColumn(2, QuestPDF.Infrastructure.Unit.Centimetre);
                                col.ConstantColumn(8, QuestPDF.Infrastructure.Unit.Centimetre);
                                col.ConstantColumn(4, QuestPDF.Infrastructure.Unit.Centimetre);
                                col.ConstantColumn(4, QuestPDF.Infrastructure.Unit.Centimetre);

                            });

                            // The italic header row labels the four columns: serial number,
                            // description, value and unit.
                            table.Cell().Row(1).Column(1).Element(Block).Text("S.No.").Italic();
                            table.Cell().Row(1).Column(2).Element(Block).Text("Specification").Italic();
                            table.Cell().Row(1).Column(3).Element(Block).Text("Value").Italic();
                            table.Cell().Row(1).Column(4).Element(Block).Text("Unit").Italic();



                            // Serial numbers are fixed strings beginning at "4". They are written
                            // by hand, so adding or removing a row means renumbering the rows
                            // after it.
                            table.Cell().Row(2).Column(1).Element(BlockWhite).Text("4").SemiBold();
                            table.Cell().Row(2).Column(2).Element(BlockWhite).Text("Breaking Load");
                            // Each value column shows the member's text as it is. Units are fixed
                            // strings in the fourth column and are not derived from the value.
                            table.Cell().Row(2).Column(3).Element(BlockWhite).Text(breaking_load);
                            table.Cell().Row(2).Column(4).Element(BlockWhite).Text("Kgf");

                            table.Cell().Row(3).Column(1).Element(BlockGrey).Text("5").SemiBold();
                            table.Cell().Row(3).Column(2).Element(BlockGrey).Text("Deformation at Break Load");
                            table.Cell().Row(3).Column(3).Element(BlockGrey).Text(elongation_break_load);
                            table.Cell().Row(3).Column(4).Element(BlockGrey).Text("mm");

                            table.Cell().Row(4).Column(1).Element(BlockWhite).Text("6").SemiBold();
                            table.Cell().Row(4).Column(2).Element(BlockWhite).Text("Compressive Strength at Breaking Load");
                            table.Cell().Row(4).Column(3).Element(BlockWhite).Text(tensile_strength_breaking_load);
                            // Strength rows read members named tensile_strength_* even though
                            // their labels say compressive. Those members must hold the
                            // compressive figures for this report to be correct.
                            table.Cell().Row(4).Column(4).Element(BlockWhite).Text("M.PA.");

                            table.Cell().Row(5).Column(1).Element(BlockGrey).Text("7").SemiBold();
                            table.Cell().Row(5).Column(2).Element(BlockGrey).Text("Deformation % at Break");
                            table.Cell().Row(5).Column(3).Element(BlockGrey).Text(elongation_break);
                            table.Cell().Row(5).Column(4).Element(BlockGrey).Text("%");

                            table.Cell().Row(6).Column(1).Element(BlockWhite).Text("8").SemiBold();
                            table.Cell().Row(6).Column(2).Element(BlockWhite).Text("Maximum Load");
                            table.Cell().Row(6).Column(3).Element(BlockWhite).Text(max_load);
                            table.Cell().Row(6).Column(4).Element(BlockWhite).Text("Kgf");

                            table.Cell().Row(7).Column(1).Element(BlockGrey).Text("9").SemiBold();
                            table.Cell().Row(7).Column(2).Element(BlockGrey).Text("Deformation at Maximum Load");
                            table.Cell().Row(7).Column(3).Element(BlockGrey).Text(elongation_max_load);
                            table.Cell().Row(7).Column(4).Element(BlockGrey).Text("mm");

                            table.Cell().Row(8).Column(1).Element(BlockWhite).Text("10").SemiBold();
                            table.Cell().Row(8).Column(2).Element(BlockWhite).Text("Compressive Strength at Maximum Load");
                            table.Cell().Row(8).Column(3).Element(BlockWhite).Text(tensile_strength_max_load);
                            table.Cell().Row(8).Column(4).Element(BlockWhite).Text("M.PA.");

                            table.Cell().Row(9).Column(1).Element(BlockGrey).Text("11").SemiBold();
                            // The label text is printed exactly as written here, spelling
                            // included.
                            table.Cell().Row(9).Column(2).Element(BlockGrey).Text("Defomration % at Maximum Load");
                            table.Cell().Row(9).Column(3).Element(BlockGrey).Text(elongation_max_load_percent);
                            table.Cell().Row(9).Column(4).Element(BlockGrey).Text("%");


                        });

                        // TABLE 3...............................

                        c.Item().ExtendVertical().AlignBottom().PaddingBottom(25).Row(row =>
                        {
                            // ExtendVertical lets this row take the remaining height of the
                            // content area, and AlignBottom with PaddingBottom(25) places it 25
                            // points above the bottom of that area. The file name takes the
                            // flexible width and the signature label gets a fixed 55 points.
                            row.RelativeItem().DefaultTextStyle(x => x.FontSize(9)).Text("File Name: " + file_name);
                            row.ConstantItem(55).Text("Signature");

                        });

                    });

                    //FOOTER
                    page.Footer().AlignCenter().Text(x =>
                    {
                        // The 8-point style applies only to spans inside this footer text block.
                        // The page default of 10 and the 9-point file name line are unaffected.
                        x.DefaultTextStyle(xi => xi.FontSize(8));
                        // AppVersion is read from global_data at render time and joined to the
                        // fixed prefix.
                        x.Span("Zaltador Ver." + global_data.AppVersion);

                    });


                });
            });

            // Rendering happens here: the page is laid out from the current member values and
            // written to FileLocation. Any error from the layout or from writing the file comes
            // out of this call, not from Document.Create.
            pdfReport.GeneratePdf(FileLocation);
        }

    }
}
