/*
 * Builds a one-page A4 PDF report for a multi-test compression run and writes it to disk. The page
 * has a title header with a logo, a specimen and settings table filled from class fields, a chart
 * image, a results table with one row per test plus an average row, a file-name and signature
 * line, and a version footer. The QuestPDF document is assembled into the shared pdfReport field
 * and then rendered by GeneratePdf at the end of the same method. The fields it reads, such as
 * client_name, chartImage and file_name, must be set before the call.
 */
using System;

using QuestPDF.Fluent;
using QuestPDF.Helpers;
using QuestPDF.Infrastructure;
using QuestPDF.Drawing;

using System.IO;


namespace ZaltaDor.Modules
{
    public partial class Report_Generator
    {
        /// <summary>
        /// The four arrays are parallel. Index i holds test i+1, and the last element of each array
        /// holds the average. Each array needs at least one element: with empty arrays the average
        /// lookup at Length - 1 becomes index -1 and throws IndexOutOfRangeException.
        /// </summary>
        public void Generate_Compression_PDFReportMultiTest(String FileLocation, String[] maxload, String[] breakLoad, String[] elongPercentLoad, String[] elongPercentBreak)
        {
            // The page description is stored in the pdfReport field, so each call replaces the
            // previous report.
            pdfReport = Document.Create(document =>
            {
                document.Page(page =>
                {
                    page.Size(PageSizes.A4);
                    // A4 is 21 cm wide, so a 5 mm margin on each side leaves 20 cm. Both tables
                    // below are 18 cm wide and fit inside that with room to spare.
                    page.Margin(5, Unit.Millimetre);
                    page.PageColor("#ffffff");
                    page.DefaultTextStyle(x => x.FontSize(10));

                    // The relative title item takes whatever width is left after the fixed
                    // 45-point logo item, so the title stays centred in the remaining space.
                    page.Header().AlignMiddle().AlignCenter().Padding(10).Row(row =>
                    {
                        row.RelativeItem(1).AlignCenter().DefaultTextStyle(x => x.FontSize(18))
                        .Text("UNIVERSAL TENSILE MACHINE TEST REPORT");

                        row.ConstantItem(45).Image(ImageToByte(Properties.Resources.logo_ixrora));
                    });

                    page.Content().Column(c =>
                    {
                        c.Item().AlignCenter().Table(table =>
                        {
                            // The column widths add up to 5 + 4 + 5 + 4 = 18 cm, matching the
                            // total width of the results table below so the two tables line up.
                            table.ColumnsDefinition(col =>
                            {
                                col.ConstantColumn(5, Unit.Centimetre); // colom 1
                                col.ConstantColumn(4, Unit.Centimetre);  // colom 2
                                col.ConstantColumn(5, Unit.Centimetre); // colom 3
                                col.ConstantColumn(4, Unit.Centimetre);  // colom 4

                            });

                            // row 1
                            table.Cell().Row(1).ColumnSpan(4).Element(Block).Text("Product Info").FontSize(11).Bold();

                            // row 2
                            table.Cell().Row(2).Column(1).Element(BlockGrey).Text("Client Name").SemiBold();
                            // Label and value cells alternate between columns 1/3 and 2/4, and
                            // each row gets its own background style.
                            table.Cell().Row(2).Column(2).Element(BlockGrey).Text(client_name);
                            table.Cell().Row(2).Column(3).Element(BlockGrey).Text("Thickness (mm)").SemiBold();
                            table.Cell().Row(2).Column(4).Element(BlockGrey).Text(thickness);

                            // row 3
                            table.Cell().Row(3).Column(1).Element(BlockWhite).Text("Specimen").SemiBold();
                            table.Cell().Row(3).Column(2).Element(BlockWhite).Text(specimen);
                            table.Cell().Row(3).Column(3).Element(BlockWhite).Text("Width/Dia (mm)").SemiBold();
                            table.Cell().Row(3).Column(4).Element(BlockWhite).Text(width);

                            // row 4
                            table.Cell().Row(4).Column(1).Element(BlockWhite).Text("Area (mm*mm)").SemiBold();
                            table.Cell().Row(4).Column(2).Element(BlockWhite).Text(area);
                            table.Cell().Row(4).Column(3).Element(BlockGrey).Text("Length (mm)").SemiBold();
                            table.Cell().Row(4).Column(4).Element(BlockGrey).Text(length);

                            // row 5
                            table.Cell().Row(5).ColumnSpan(4).Element(Block).Text("Miscellaneous Info").FontSize(11).Bold();

                            // row 6
                            table.Cell().Row(6).Column(1).Element(BlockGrey).Text("Date/Time").SemiBold();
                            table.Cell().Row(6).Column(2).Element(BlockGrey).Text(date);
                            table.Cell().Row(6).Column(3).Element(BlockWhite).Text("Time").SemiBold();
                            table.Cell().Row(6).Column(4).Element(BlockWhite).Text(time);

                            // row 7
                            table.Cell().Row(7).Column(1).Element(BlockGrey).Text("Max Load (kgf)").SemiBold();
                            table.Cell().Row(7).Column(2).Element(BlockGrey).Text(MaxLoad);
                            table.Cell().Row(7).Column(3).Element(BlockGrey).Text("Speed (mm/min)").SemiBold();
                            table.Cell().Row(7).Column(4).Element(BlockGrey).Text(test_Speed);

                            // row 8
                            table.Cell().Row(8).Column(1).Element(BlockWhite).Text("Max Deformation. (mm)").SemiBold();
                            table.Cell().Row(8).Column(2).Element(BlockWhite).Text(max_Extension);
                            table.Cell().Row(8).Column(3).Element(BlockWhite).Text("Material Structure").SemiBold();
                            table.Cell().Row(8).Column(4).Element(BlockWhite).Text(materialStructure);

                            // row 9
                            table.Cell().Row(9).ColumnSpan(4).Element(Block).Text("Compression").FontSize(11).Bold();

                            // row 10
                            table.Cell().Row(10).ColumnSpan(4).Element(BlockWhite).Image(ImageToByte(chartImage));

                            // row 11
                            table.Cell().Row(11).ColumnSpan(4).Element(Block).Text("Analysis Result").FontSize(11).Bold();
                                                        
                        });
                                                
                        // The results table is a separate table so it can use five columns instead
                        // of four while keeping the same 18 cm total width.
                        c.Item().AlignCenter().Table(table =>
                        {
                            table.ColumnsDefinition(col =>
                            {
                                // The narrow 2 cm column holds only the "Test n" label, which
                                // leaves 4 cm for each of the four numeric columns (2 + 4 × 4 = 18
                                // cm).
                                col.ConstantColumn(2, Unit.Centimetre); // colom 1
                                col.ConstantColumn(4, Unit.Centimetre);  // colom 2
                                col.ConstantColumn(4, Unit.Centimetre); // colom 3
                                col.ConstantColumn(4, Unit.Centimetre);  // colom 4
                                col.ConstantColumn(4, Unit.Centimetre);  // colom 5

                            });

                            // row 1
                            table.Cell().Row(1).Column(1).Element(Block).Text("Test").Italic();
                            table.Cell().Row(1).Column(2).Element(Block).Text("Peak Load  (Kgf/N)").Italic();
                            table.Cell().Row(1).Column(3).Element(Block).Text("Break Load  (Kgf/N)").Italic();
                            table.Cell().Row(1).Column(4).Element(Block).Text("Deformation % at Peak Load").Italic();
                            table.Cell().Row(1).Column(5).Element(Block).Text("Deformation % at Break").Italic();

                            // Row 1 is the heading row, so the data rows start at row 2. The row
                            // counter is a uint because QuestPDF's Row() takes an unsigned row
                            // number.
                            uint r = 2;                            
                            // The loop bound comes from elongPercentLoad and skips its last
                            // element, which is the average. maxload, breakLoad and
                            // elongPercentBreak are indexed with the same i, so they need at least
                            // as many elements. For example, with 4 elements the loop runs for i =
                            // 0..2 and fills rows 2–4 with tests 1–3.
                            for(int i = 0; i<elongPercentLoad.Length-1;i++)
                            {
                                // The test number is derived from the row number, so row 2 is
                                // labelled "Test 1" and row 4 is labelled "Test 3".
                                table.Cell().Row(r).Column(1).Element(Block).Text("Test " + (r-1));
                                table.Cell().Row(r).Column(2).Element(Block).Text(maxload[i]);
                                table.Cell().Row(r).Column(3).Element(Block).Text(breakLoad[i]);                                
                                table.Cell().Row(r).Column(4).Element(Block).Text(elongPercentLoad[i]);
                                table.Cell().Row(r).Column(5).Element(Block).Text(elongPercentBreak[i]);
                                r++;
                            }

                            // average
                            table.Cell().Row(r).Column(1).Element(Block).Text("Average").Bold();
                            // After the loop, r points to the first free row. Continuing the
                            // 4-element example, the average lands on row 5 and takes the last
                            // element of each array.
                            table.Cell().Row(r).Column(2).Element(Block).Text(maxload[maxload.Length - 1]).Italic().Bold();
                            table.Cell().Row(r).Column(3).Element(Block).Text(breakLoad[breakLoad.Length - 1]).Italic().Bold();
                            table.Cell().Row(r).Column(4).Element(Block).Text(elongPercentLoad[elongPercentLoad.Length - 1]).Italic().Bold();
                            table.Cell().Row(r).Column(5).Element(Block).Text(elongPercentBreak[elongPercentBreak.Length - 1]).Italic().Bold();

                        });

                        // ExtendVertical makes this item fill the leftover height of the content
                        // column, and AlignBottom then places the file-name row at the bottom of
                        // the page instead of directly under the tables.
                        c.Item().ExtendVertical().AlignBottom().PaddingBottom(25)
                        .Row(row => {
                            row.RelativeItem(1).DefaultTextStyle(x => x.FontSize(9)).Text("File Name: " + file_name);
                            // The fixed 55-point item reserves room for the signature label on the
                            // right, and the file name takes the rest of the width.
                            row.ConstantItem(55).Text("Signature");
                        });
                    });
                    
                    // The footer text is set to 8 points, smaller than the page default of 10, and
                    // shows the application version read from global_data.
                    page.Footer().AlignCenter().Text(x => {
                        x.DefaultTextStyle(xi => xi.FontSize(8));
                        x.Span("Zaltador Ver." + global_data.AppVersion);
                    });
                });
            });

            // Layout and rendering happen here, and the finished PDF is written to FileLocation.
            // Any error in the page description, such as a bad array index in the table code,
            // surfaces during this call.
            pdfReport.GeneratePdf(FileLocation);            
        }
    }
}
