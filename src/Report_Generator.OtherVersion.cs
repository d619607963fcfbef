/*
 * Builds printable A4 PDF test reports for a universal testing machine using QuestPDF, in tensile
 * and compression variants, each for a single test or a set of tests. The caller first fills the
 * string properties and the chart image on a Report_Generator instance, then calls one of the four
 * Generate methods with a target file path. Each method rebuilds the whole document from the
 * current property values: header with title and logo, a product and miscellaneous info table, the
 * chart, a results table, a file-name and signature row, and a version footer. The multi-test
 * methods also take parallel string arrays whose last element is printed as the average row. Cell
 * styling is shared through the static Block, BlockWhite and BlockGrey helpers, and both the logo
 * and the chart go through ImageToByte before QuestPDF sees them.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using System.IO;
using QuestPDF;
using QuestPDF.Elements.Table;
using QuestPDF.Fluent;
using QuestPDF.Helpers;
using QuestPDF.Infrastructure;

namespace ZaltaDor.Modules
{
    /// <summary>
    /// Holds the report data as mutable properties and turns them into a PDF on demand; nothing is
    /// validated or formatted here, so every value is printed exactly as the caller supplied it,
    /// already converted to text.
    /// </summary>
    public class Report_Generator
    {
        /// <summary>
        /// Product and test settings shown in the "Product Info" and "Miscellaneous Info" rows of
        /// every report; they are read only when a Generate method runs, so they must be assigned
        /// before that call.
        /// </summary>
        public string client_name { get; set; }
        public string specimen { get; set; }
        public string material_spec { get; set; }
        public string color { get; set; }
        public string thickness { get; set; }
        public string width { get; set; }
        public string length { get; set; }
        public string area { get; set; }
        public string test_Speed { get; set; }
        public string max_Extension { get; set; }
        public string materialStructure { get; set; }
        public string Denier { get; set; }
        public string Batch_no { get; set; }
        public string room_temprature { get; set; }
        public string remarks { get; set; }
        public string date { get; set; }
        public string time { get; set; }
        public string grade { get; set; }
        public string humidity { get; set; }
        /// <summary>
        /// MaxLoad feeds the "Max Load (kgf)" cell in row 7 of the info table in all four reports,
        /// while the separate max_load property below is printed only in the single-test results
        /// tables.
        /// </summary>
        public string MaxLoad { get; set; }  
        public string loadcell_val { get; set; }
        /// <summary>
        /// Single-test result values; the tensile single report prints the yield and modulus
        /// entries, while the compression single report prints only the break and maximum-load
        /// entries and reuses the tensile-named properties under compression labels.
        /// </summary>
        public string yield_load { get; set; }
        public string yield_elongation { get; set; }
        public string tensile_strength_yield_load { get; set; }
        public string breaking_load { get; set; }
        public string tensile_strength_breaking_load { get; set; }
        public string elongation_break_load { get; set; }
        public string tenacity_breaking_load { get; set; }
        public string elongation_break { get; set; }
        public string max_load { get;set; }
        public string elongation_max_load { get; set; }
        public string tensile_strength_max_load { get; set; }
        public string tenacity_max_load { get; set; }
        public string offset_yield_strength { get; set; }
        public string elongation_max_load_percent { get; set; }
        public string modulus_elasticity { get; set; }
        /// <summary>
        /// Compared against the empty string in GeneratePDFReportSingleTest to decide whether the
        /// optional fourteenth result row is added.
        /// </summary>
        public string extended_gauge_length { get; set; }
        /// <summary>
        /// Printed after "File Name: " in the bottom row of every page layout; string concatenation
        /// turns a null value into nothing, so the label still appears.
        /// </summary>
        public string file_name { get; set; }
        /// <summary>
        /// Chart bitmap placed across the full width of the info table in row 10; it is converted
        /// to bytes on every Generate call, so it has to be set before calling any of them.
        /// </summary>
        public Image chartImage { get; set; }
        /// <summary>
        /// Text prepended to "% Offset yeild Strength" in row 14 of the tensile single-test table;
        /// for example a value of "0.2" yields the label "0.2% Offset yeild Strength".
        /// </summary>
        public string percent_offset_label { get; set; }

        /// <summary>
        /// The most recently built document; each Generate method replaces it before writing, so it
        /// only ever reflects the last call on this instance.
        /// </summary>
        QuestPDF.Fluent.Document pdfReport;

        /// <summary>
        /// Does nothing; all report content arrives through the public properties and method
        /// arguments.
        /// </summary>
        public Report_Generator()
        {

        }

        /// <summary>
        /// Writes a tensile report for several tests to FileLocation. The four arrays are read in
        /// parallel: index i holds test i's value and the last index holds the average. The loop
        /// length comes from elongPercentLoad, so the other three arrays need at least
        /// elongPercentLoad.Length - 1 entries plus their own last element.
        /// </summary>
        public void GeneratePDFReportMultiTest(string FileLocation, string[] maxload, string[] breakLoad, string[] elongPercentLoad, string[] elongPercentBreak)
        {
            // QuestPDF collects the layout through this nested lambda; the lambdas read the
            // instance properties when the document is composed, which happens during the
            // GeneratePdf call at the end of the method.
            pdfReport = QuestPDF.Fluent.Document.Create(container =>
            {
                container.Page(page =>
                {
                    // A4 is 210 mm wide; with 5 mm margins on each side the content area is 200
                    // mm, so the 18 cm tables below fit with 1 cm to spare on each side once
                    // centred.
                    page.Size(PageSizes.A4);
                    page.Margin(5, Unit.Millimetre);
                    page.PageColor("#ffffff");
                    page.DefaultTextStyle(x => x.FontSize(10));

                    // Header row: the title takes all remaining width as a relative item and the
                    // logo gets a fixed 45-point slot on the right.
                    page.Header()
                    .AlignCenter()
                    .AlignMiddle()
                    .Padding(10, Unit.Point)
                    .Row(row =>
                    {
                        row.RelativeItem().AlignCenter().DefaultTextStyle(x => x.FontSize(18)).Text("UNIVERSAL TENSILE MACHINE TEST REPORT");
                        // The embedded logo resource is converted to bytes on every call, because
                        // QuestPDF's Image element here is given a byte array rather than a
                        // System.Drawing image.
                        row.ConstantItem(45).Image(ImageToByte(Properties.Resources.logo_ixrora));
                    });

                    // The content column stacks three items in order: the info table, the results
                    // table and the bottom file-name and signature row.
                    page.Content().Column(c =>
                    {
                        c.Item().AlignCenter().Table(table =>
                        {
                            // Four fixed columns of 5, 4, 5 and 4 cm add up to 18 cm, alternating
                            // label and value columns so each row holds two label-value pairs.
                            table.ColumnsDefinition(col =>
                            {
                                col.ConstantColumn(5, Unit.Centimetre);
                                col.ConstantColumn(4, Unit.Centimetre);
                                col.ConstantColumn(5, Unit.Centimetre);
                                col.ConstantColumn(4, Unit.Centimetre);
                            });

                            // Every cell is placed with explicit Row and Column (or ColumnSpan)
                            // values, so the positions come from these numbers rather than from
                            // the order of the Cell calls; section headings span all four columns.
                            table.Cell().Row(1).ColumnSpan(4).Element(Block).Text("Product Info").FontSize(11).Bold();

                            // Grey and white backgrounds are chosen cell by cell rather than
                            // strictly per row, so row 4, for example, mixes a white pair on the
                            // left with a grey pair on the right.
                            table.Cell().Row(2).Column(1).Element(BlockGrey).Text("Client Name").SemiBold();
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
                            
                            table.Cell().Row(5).ColumnSpan(4).Element(Block).Text("Miscellaneous Info").FontSize(11).Bold();

                            // The date property fills the cell labelled "Date/Time" and the time
                            // property has its own "Time" cell beside it.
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
                            
                            table.Cell().Row(9).ColumnSpan(4).Element(Block).Text("Tensile").FontSize(11).Bold();
                            
                            // Row 10 merges all four columns, so the chart is laid out across the
                            // full 18 cm table width on a white borderless block.
                            table.Cell().Row(10)
                                .ColumnSpan(4)
                                .Element(BlockWhite)
                                .Image(ImageToByte(chartImage));
                            
                            // The "Analysis Result" heading closes the first table so it sits
                            // directly above the results table that follows in the column.
                            table.Cell().Row(11).ColumnSpan(4).Element(Block).Text("Analysis Result").FontSize(11).Bold();
                           
                        });

                        c.Item().AlignCenter().Table(table =>
                        {
                            // Five columns of 2 + 4 + 4 + 4 + 4 cm also total 18 cm, so the
                            // results table lines up with the info table above it.
                            table.ColumnsDefinition(col =>
                            {
                                col.ConstantColumn(2, Unit.Centimetre);
                                col.ConstantColumn(4, Unit.Centimetre);
                                col.ConstantColumn(4, Unit.Centimetre);
                                col.ConstantColumn(4, Unit.Centimetre);
                                col.ConstantColumn(4, Unit.Centimetre);
                            });

                            table.Cell().Row(1).Column(1).Element(Block).Text("Test").Italic();
                            table.Cell().Row(1).Column(2).Element(Block).Text("Peak Load  (Kgf/N)").Italic();
                            table.Cell().Row(1).Column(3).Element(Block).Text("Break Load  (Kgf/N)").Italic();
                            table.Cell().Row(1).Column(4).Element(Block).Text("Elongation % at Peak Load").Italic();
                            table.Cell().Row(1).Column(5).Element(Block).Text("Elongation % at Break").Italic();

                            // Row 1 holds the headings, so test rows start at 2; the counter is
                            // uint because QuestPDF's Row takes an unsigned index, and it stays at
                            // 2 or more so row - 1 never wraps.
                            uint row = 2;
                            // Stops one short of the array length so the last element is left for
                            // the average row. With four elements, i runs 0 to 2, filling rows 2,
                            // 3 and 4 as "Test 1" to "Test 3", and row ends at 5 for the average.
                            for(int i=0; i<(elongPercentLoad.Length-1); i++)
                            {
                                table.Cell().Row(row).Column(1).Element(Block).Text("Test " + (row-1));
                                // The same index i is used for all four arrays, so a shorter
                                // maxload, breakLoad or elongPercentBreak throws
                                // IndexOutOfRangeException here and no file is written.
                                table.Cell().Row(row).Column(2).Element(Block).Text(maxload[i]);
                                table.Cell().Row(row).Column(3).Element(Block).Text(breakLoad[i]);
                                table.Cell().Row(row).Column(4).Element(Block).Text(elongPercentLoad[i]);
                                table.Cell().Row(row).Column(5).Element(Block).Text(elongPercentBreak[i]);
                                row++;
                            }

                            // The average row goes in the row after the last test, using each
                            // array's own final element. With an empty elongPercentLoad the loop
                            // is skipped, row stays 2, and reading index -1 throws
                            // IndexOutOfRangeException.
                            table.Cell().Row(row).Column(1).Element(Block).Text("Average").Bold();
                            table.Cell().Row(row).Column(2).Element(Block).Text(maxload[maxload.Length-1]).Bold().Italic();
                            table.Cell().Row(row).Column(3).Element(Block).Text(breakLoad[breakLoad.Length-1]).Bold().Italic();
                            table.Cell().Row(row).Column(4).Element(Block).Text(elongPercentLoad[elongPercentLoad.Length-1]).Bold().Italic();
                            table.Cell().Row(row).Column(5).Element(Block).Text(elongPercentBreak[elongPercentBreak.Length-1]).Bold().Italic();
                        });

                        // ExtendVertical lets this last column item take up the remaining page
                        // height and AlignBottom pushes the row to its bottom, keeping file name
                        // and signature near the foot of the page with 25 points of padding
                        // beneath.
                        c.Item().AlignBottom().ExtendVertical().PaddingBottom(25, Unit.Point).Row(row =>
                        {
                            row.RelativeItem().DefaultTextStyle(x => x.FontSize(9)).Text("File Name: " + file_name);
                            // A fixed 55-point slot on the right holds the "Signature" caption
                            // while the file name takes the rest of the row.
                            row.ConstantItem(55).Text("Signature");
                        });
                    });
                    
                    // The footer prints the application name followed by global_data.AppVersion in
                    // 8-point text, centred on the page.
                    page.Footer()
                    .AlignCenter()
                    .Text(x =>
                    {
                        x.DefaultTextStyle(xi => xi.FontSize(8));
                        x.Span("Zaltador Ver." + global_data.AppVersion);
                    });
                });
            });

            // Lays out the document and writes it to FileLocation; no exception is caught, so
            // layout or file-system errors reach the caller.
            pdfReport.GeneratePdf(FileLocation);
        }
        
        /// <summary>
        /// Compression counterpart of GeneratePDFReportMultiTest, with the same page layout, array
        /// handling and row arithmetic; only the section heading and labels change from extension
        /// and elongation to deformation.
        /// </summary>
        public void Generate_Compression_PDFReportMultiTest(string FileLocation, string[] maxload, string[] breakLoad, string[] elongPercentLoad, string[] elongPercentBreak)
        {
            pdfReport = QuestPDF.Fluent.Document.Create(container =>
            {
                container.Page(page =>
                {
                    page.Size(PageSizes.A4);
                    page.Margin(5, Unit.Millimetre);
                    page.PageColor("#ffffff");
                    page.DefaultTextStyle(x => x.FontSize(10));

                    page.Header()
                    .AlignCenter()
                    .AlignMiddle()
                    .Padding(10, Unit.Point)
                    .Row(row =>
                    {
                        row.RelativeItem().AlignCenter().DefaultTextStyle(x => x.FontSize(18)).Text("UNIVERSAL TENSILE MACHINE TEST REPORT");
                        row.ConstantItem(45).Image(ImageToByte(Properties.Resources.logo_ixrora));
                    });

                    page.Content().Column(c =>
                    {
                        c.Item().AlignCenter().Table(table =>
                        {
                            table.ColumnsDefinition(col =>
                            {
                                col.ConstantColumn(5, Unit.Centimetre);
                                col.ConstantColumn(4, Unit.Centimetre);
                                col.ConstantColumn(5, Unit.Centimetre);
                                col.ConstantColumn(4, Unit.Centimetre);
                            });

                            table.Cell().Row(1).ColumnSpan(4).Element(Block).Text("Product Info").FontSize(11).Bold();

                            table.Cell().Row(2).Column(1).Element(BlockGrey).Text("Client Name").SemiBold();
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

                            table.Cell().Row(5).ColumnSpan(4).Element(Block).Text("Miscellaneous Info").FontSize(11).Bold();

                            table.Cell().Row(6).Column(1).Element(BlockGrey).Text("Date/Time").SemiBold();
                            table.Cell().Row(6).Column(2).Element(BlockGrey).Text(date);

                            table.Cell().Row(6).Column(3).Element(BlockWhite).Text("Time").SemiBold();
                            table.Cell().Row(6).Column(4).Element(BlockWhite).Text(time);

                            table.Cell().Row(7).Column(1).Element(BlockGrey).Text("Max Load (kgf)").SemiBold();
                            table.Cell().Row(7).Column(2).Element(BlockGrey).Text(MaxLoad);

                            table.Cell().Row(7).Column(3).Element(BlockGrey).Text("Speed (mm/min)").SemiBold();
                            table.Cell().Row(7).Column(4).Element(BlockGrey).Text(test_Speed);

                            // Same max_Extension property as the tensile report, printed under a
                            // deformation label.
                            table.Cell().Row(8).Column(1).Element(BlockWhite).Text("Max Deformation. (mm)").SemiBold();
                            table.Cell().Row(8).Column(2).Element(BlockWhite).Text(max_Extension);

                            table.Cell().Row(8).Column(3).Element(BlockWhite).Text("Material Structure").SemiBold();
                            table.Cell().Row(8).Column(4).Element(BlockWhite).Text(materialStructure);

                            // The heading above the chart reads "Compression" instead of
                            // "Tensile"; nothing else in the info table differs from the tensile
                            // layout apart from the row 8 label.
                            table.Cell().Row(9).ColumnSpan(4).Element(Block).Text("Compression").FontSize(11).Bold();

                            table.Cell().Row(10)
                                .ColumnSpan(4)
                                .Element(BlockWhite)
                                .Image(ImageToByte(chartImage));


                            table.Cell().Row(11).ColumnSpan(4).Element(Block).Text("Analysis Result").FontSize(11).Bold();

                        });

                        c.Item().AlignCenter().Table(table =>
                        {
                            table.ColumnsDefinition(col =>
                            {
                                col.ConstantColumn(2, Unit.Centimetre);
                                col.ConstantColumn(4, Unit.Centimetre);
                                col.ConstantColumn(4, Unit.Centimetre);
                                col.ConstantColumn(4, Unit.Centimetre);
                                col.ConstantColumn(4, Unit.Centimetre);
                            });

                            table.Cell().Row(1).Column(1).Element(Block).Text("Test").Italic();
                            table.Cell().Row(1).Column(2).Element(Block).Text("Peak Load  (Kgf/N)").Italic();
                            table.Cell().Row(1).Column(3).Element(Block).Text("Break Load  (Kgf/N)").Italic();
                            // The elongPercentLoad and elongPercentBreak arrays are printed here
                            // under deformation headings, so callers pass compression deformation
                            // percentages through the elongation-named parameters.
                            table.Cell().Row(1).Column(4).Element(Block).Text("Deformation % at Peak Load").Italic();
                            table.Cell().Row(1).Column(5).Element(Block).Text("Deformation % at Break").Italic();

                            uint row = 2;
                            // As in the tensile version, all but the last element become numbered
                            // test rows; an array of length 1 gives no test rows and only the
                            // average row at row 2.
                            for (int i = 0; i < (elongPercentLoad.Length - 1); i++)
                            {
                                table.Cell().Row(row).Column(1).Element(Block).Text("Test " + (row - 1));
                                table.Cell().Row(row).Column(2).Element(Block).Text(maxload[i]);
                                table.Cell().Row(row).Column(3).Element(Block).Text(breakLoad[i]);
                                table.Cell().Row(row).Column(4).Element(Block).Text(elongPercentLoad[i]);
                                table.Cell().Row(row).Column(5).Element(Block).Text(elongPercentBreak[i]);
                                row++;
                            }

                            table.Cell().Row(row).Column(1).Element(Block).Text("Average").Bold();
                            // The averages again come from each array's final element, so an empty
                            // array throws IndexOutOfRangeException at this point and GeneratePdf
                            // is never reached.
                            table.Cell().Row(row).Column(2).Element(Block).Text(maxload[maxload.Length - 1]).Bold().Italic();
                            table.Cell().Row(row).Column(3).Element(Block).Text(breakLoad[breakLoad.Length - 1]).Bold().Italic();
                            table.Cell().Row(row).Column(4).Element(Block).Text(elongPercentLoad[elongPercentLoad.Length - 1]).Bold().Italic();
                            table.Cell().Row(row).Column(5).Element(Block).Text(elongPercentBreak[elongPercentBreak.Length - 1]).Bold().Italic();
                        });

                        c.Item().AlignBottom().ExtendVertical().PaddingBottom(25, Unit.Point).Row(row =>
                        {
                            row.RelativeItem().DefaultTextStyle(x => x.FontSize(9)).Text("File Name: " + file_name);
                            row.ConstantItem(55).Text("Signature");
                        });
                    });

                    page.Footer()
                    .AlignCenter()
                    .Text(x =>
                    {
                        x.DefaultTextStyle(xi => xi.FontSize(8));
                        x.Span("Zaltador Ver." + global_data.AppVersion);
                    });
                });
            });

            // Writes the compression multi-test PDF to FileLocation, replacing pdfReport first so
            // it holds this document.
            pdfReport.GeneratePdf(FileLocation);
        }
        
        /// <summary>
        /// Writes a tensile report for one test to FileLocation. The info table matches the
        /// multi-test report, but the results are a fixed list of named values taken from the
        /// instance properties instead of arrays.
        /// </summary>
        public void GeneratePDFReportSingleTest(string FileLocation)
        {
            pdfReport = QuestPDF.Fluent.Document.Create(container =>
            {
                container.Page(page =>
                {
                    page.Size(PageSizes.A4);
                    page.Margin(5, Unit.Millimetre);
                    page.PageColor("#ffffff");
                    page.DefaultTextStyle(x => x.FontSize(10));

                    page.Header()
                    .AlignCenter()
                    .AlignMiddle()
                    .Padding(10, Unit.Point)
                    .Row(row =>
                    {
                        row.RelativeItem().AlignCenter().DefaultTextStyle(x => x.FontSize(18)).Text("UNIVERSAL TENSILE MACHINE TEST REPORT");
                        row.ConstantItem(45).Image(ImageToByte(Properties.Resources.logo_ixrora));
                    });

                    page.Content().Column(c =>
                    {
                        c.Item().AlignCenter().Table(table =>
                        {
                            table.ColumnsDefinition(col =>
                            {
                                col.ConstantColumn(5, Unit.Centimetre);
                                col.ConstantColumn(4, Unit.Centimetre);
                                col.ConstantColumn(5, Unit.Centimetre);
                                col.ConstantColumn(4, Unit.Centimetre);
                            });

                            table.Cell().Row(1).ColumnSpan(4).Element(Block).Text("Product Info").FontSize(11).Bold();

                            table.Cell().Row(2).Column(1).Element(BlockGrey).Text("Client Name").SemiBold();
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

                            table.Cell().Row(9).ColumnSpan(4).Element(Block).Text("Tensile").FontSize(11).Bold();

                            table.Cell().Row(10)
                                .ColumnSpan(4)
                                .Element(BlockWhite)
                                .Image(ImageToByte(chartImage));

                            table.Cell().Row(11).ColumnSpan(4).Element(Block).Text("Analysis Result").FontSize(11).Bold();

                        });

                        c.Item().AlignCenter().Table(table =>
                        {
                            // Columns of 2, 8, 4 and 4 cm again total 18 cm; the wide second
                            // column gives room for the longest specification names.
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
                            
                            // Serial numbers are literal text, so adding, removing or reordering a
                            // row means editing the numbers and the Row indices of the rows after
                            // it by hand.
                            table.Cell().Row(2).Column(1).Element(BlockGrey).Text("1").SemiBold();
                            table.Cell().Row(2).Column(2).Element(BlockGrey).Text("Yield Load");
                            table.Cell().Row(2).Column(3).Element(BlockGrey).Text(yield_load);
                            table.Cell().Row(2).Column(4).Element(BlockGrey).Text("Kgf");

                            table.Cell().Row(3).Column(1).Element(BlockWhite).Text("2").SemiBold();
                            table.Cell().Row(3).Column(2).Element(BlockWhite).Text("Yield Elongation");
                            table.Cell().Row(3).Column(3).Element(BlockWhite).Text(yield_elongation);
                            table.Cell().Row(3).Column(4).Element(BlockWhite).Text("mm");

                            table.Cell().Row(4).Column(1).Element(BlockGrey).Text("3").SemiBold();
                            table.Cell().Row(4).Column(2).Element(BlockGrey).Text("Tensile Strength at Yield Load");
                            table.Cell().Row(4).Column(3).Element(BlockGrey).Text(tensile_strength_yield_load);
                            // Units are fixed text next to each value; the code converts nothing,
                            // so the value properties must already be in the unit shown.
                            table.Cell().Row(4).Column(4).Element(BlockGrey).Text("M.PA.");

                            table.Cell().Row(5).Column(1).Element(BlockWhite).Text("4").SemiBold();
                            table.Cell().Row(5).Column(2).Element(BlockWhite).Text("Breaking Load");
                            table.Cell().Row(5).Column(3).Element(BlockWhite).Text(breaking_load);
                            table.Cell().Row(5).Column(4).Element(BlockWhite).Text("Kgf");

                            table.Cell().Row(6).Column(1).Element(BlockGrey).Text("5").SemiBold();
                            table.Cell().Row(6).Column(2).Element(BlockGrey).Text("Elongation at Break Load");
                            table.Cell().Row(6).Column(3).Element(BlockGrey).Text(elongation_break_load);
                            table.Cell().Row(6).Column(4).Element(BlockGrey).Text("mm");

                            table.Cell().Row(7).Column(1).Element(BlockWhite).Text("6").SemiBold();
                            table.Cell().Row(7).Column(2).Element(BlockWhite).Text("Tensile Strength at Breaking Load");
                            table.Cell().Row(7).Column(3).Element(BlockWhite).Text(tensile_strength_breaking_load);
                            table.Cell().Row(7).Column(4).Element(BlockWhite).Text("M.PA.");

                            table.Cell().Row(8).Column(1).Element(BlockGrey).Text("7").SemiBold();
                            table.Cell().Row(8).Column(2).Element(BlockGrey).Text("Elongation % at Break");
                            table.Cell().Row(8).Column(3).Element(BlockGrey).Text(elongation_break);
                            table.Cell().Row(8).Column(4).Element(BlockGrey).Text("%");

                            table.Cell().Row(9).Column(1).Element(BlockWhite).Text("8").SemiBold();
                            table.Cell().Row(9).Column(2).Element(BlockWhite).Text("Maximum Load");
                            table.Cell().Row(9).Column(3).Element(BlockWhite).Text(max_load);
                            table.Cell().Row(9).Column(4).Element(BlockWhite).Text("Kgf");

                            table.Cell().Row(10).Column(1).Element(BlockGrey).Text("9").SemiBold();
                            table.Cell().Row(10).Column(2).Element(BlockGrey).Text("Elongation at Maximum Load");
                            table.Cell().Row(10).Column(3).Element(BlockGrey).Text(elongation_max_load);
                            table.Cell().Row(10).Column(4).Element(BlockGrey).Text("mm");

                            table.Cell().Row(11).Column(1).Element(BlockWhite).Text("10").SemiBold();
                            table.Cell().Row(11).Column(2).Element(BlockWhite).Text("Tensile Strength at Maximum Load");
                            table.Cell().Row(11).Column(3).Element(BlockWhite).Text(tensile_strength_max_load);
                            table.Cell().Row(11).Column(4).Element(BlockWhite).Text("M.PA.");

                            table.Cell().Row(12).Column(1).Element(BlockGrey).Text("11").SemiBold();
                            table.Cell().Row(12).Column(2).Element(BlockGrey).Text("Elongation % at Maximum Load");
                            table.Cell().Row(12).Column(3).Element(BlockGrey).Text(elongation_max_load_percent);
                            table.Cell().Row(12).Column(4).Element(BlockGrey).Text("%");

                            table.Cell().Row(13).Column(1).Element(BlockWhite).Text("12").SemiBold();
                            table.Cell().Row(13).Column(2).Element(BlockWhite).Text("Modulus Elasticity");
                            table.Cell().Row(13).Column(3).Element(BlockWhite).Text(modulus_elasticity);
                            table.Cell().Row(13).Column(4).Element(BlockWhite).Text("M.PA.");

                            table.Cell().Row(14).Column(1).Element(BlockGrey).Text("13").SemiBold();
                            // The label is built from percent_offset_label, so the offset shown in
                            // the text follows whatever the caller stored there.
                            table.Cell().Row(14).Column(2).Element(BlockGrey).Text(percent_offset_label + "% Offset yeild Strength");
                            table.Cell().Row(14).Column(3).Element(BlockGrey).Text(offset_yield_strength);
                            table.Cell().Row(14).Column(4).Element(BlockGrey).Text("M.PA.");

                            // The optional row 15 appears unless extended_gauge_length is exactly
                            // the empty string; a null value is not equal to "" in C#, so null
                            // also passes this test and reaches the Text call.
                            if(extended_gauge_length != "")
                            {
                                // Uses the grey style even though row 14 above is also grey, so
                                // the last two rows share a background.
                                table.Cell().Row(15).Column(1).Element(BlockGrey).Text("14").SemiBold();
                                table.Cell().Row(15).Column(2).Element(BlockGrey).Text("Extended Gauge Length %");
                                table.Cell().Row(15).Column(3).Element(BlockGrey).Text(extended_gauge_length);
                                table.Cell().Row(15).Column(4).Element(BlockGrey).Text("%");
                            }
                        });

                        c.Item().AlignBottom().ExtendVertical().PaddingBottom(25, Unit.Point).Row(row =>
                        {
                            row.RelativeItem().DefaultTextStyle(x => x.FontSize(9)).Text("File Name: " + file_name);
                            row.ConstantItem(55).Text("Signature");
                        });
                    });

                    page.Footer()
                    .AlignCenter()
                    .Text(x =>
                    {
                        x.DefaultTextStyle(xi => xi.FontSize(8));
                        x.Span("Zaltador Ver." + global_data.AppVersion);
                    });
                });
            });

            // Writes the tensile single-test PDF to FileLocation; errors propagate to the caller
            // unhandled.
            pdfReport.GeneratePdf(FileLocation);
        }
        
        /// <summary>
        /// Compression single-test report: same info table as the other reports with deformation
        /// labels, followed by a shorter results table that omits the yield and modulus entries of
        /// the tensile version.
        /// </summary>
        public void Generate_Compression_PDFReportSingleTest(string FileLocation)
        {
            pdfReport = QuestPDF.Fluent.Document.Create(container =>
            {
                container.Page(page =>
                {
                    page.Size(PageSizes.A4);
                    page.Margin(5, Unit.Millimetre);
                    page.PageColor("#ffffff");
                    page.DefaultTextStyle(x => x.FontSize(10));

                    page.Header()
                    .AlignCenter()
                    .AlignMiddle()
                    .Padding(10, Unit.Point)
                    .Row(row =>
                    {
                        row.RelativeItem().AlignCenter().DefaultTextStyle(x => x.FontSize(18)).Text("UNIVERSAL TENSILE MACHINE TEST REPORT");
                        row.ConstantItem(45).Image(ImageToByte(Properties.Resources.logo_ixrora));
                    });

                    page.Content().Column(c =>
                    {
                        c.Item().AlignCenter().Table(table =>
                        {
                            table.ColumnsDefinition(col =>
                            {
                                col.ConstantColumn(5, Unit.Centimetre);
                                col.ConstantColumn(4, Unit.Centimetre);
                                col.ConstantColumn(5, Unit.Centimetre);
                                col.ConstantColumn(4, Unit.Centimetre);
                            });

                            table.Cell().Row(1).ColumnSpan(4).Element(Block).Text("Product Info").FontSize(11).Bold();

                            table.Cell().Row(2).Column(1).Element(BlockGrey).Text("Client Name").SemiBold();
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

                            table.Cell().Row(5).ColumnSpan(4).Element(Block).Text("Miscellaneous Info").FontSize(11).Bold();

                            table.Cell().Row(6).Column(1).Element(BlockGrey).Text("Date/Time").SemiBold();
                            table.Cell().Row(6).Column(2).Element(BlockGrey).Text(date);

                            table.Cell().Row(6).Column(3).Element(BlockWhite).Text("Time").SemiBold();
                            table.Cell().Row(6).Column(4).Element(BlockWhite).Text(time);

                            table.Cell().Row(7).Column(1).Element(BlockGrey).Text("Max Load (kgf)").SemiBold();
                            table.Cell().Row(7).Column(2).Element(BlockGrey).Text(MaxLoad);

                            table.Cell().Row(7).Column(3).Element(BlockGrey).Text("Speed (mm/min)").SemiBold();
                            table.Cell().Row(7).Column(4).Element(BlockGrey).Text(test_Speed);

                            // max_Extension is printed under a deformation label here, as in the
                            // compression multi-test report.
                            table.Cell().Row(8).Column(1).Element(BlockWhite).Text("Max Deformation. (mm)").SemiBold();
                            table.Cell().Row(8).Column(2).Element(BlockWhite).Text(max_Extension);

                            table.Cell().Row(8).Column(3).Element(BlockWhite).Text("Material Structure").SemiBold();
                            table.Cell().Row(8).Column(4).Element(BlockWhite).Text(materialStructure);

                            table.Cell().Row(9).ColumnSpan(4).Element(Block).Text("Compression").FontSize(11).Bold();

                            table.Cell().Row(10)
                                .ColumnSpan(4)
                                .Element(BlockWhite)
                                .Image(ImageToByte(chartImage));


                            table.Cell().Row(11).ColumnSpan(4).Element(Block).Text("Analysis Result").FontSize(11).Bold();
                        });

                        c.Item().AlignCenter().Table(table =>
                        {
                            // Same 2 + 8 + 4 + 4 = 18 cm layout as the tensile single-test results
                            // table.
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

                            // Serial labels run from "4" to "11", the numbers the same quantities
                            // carry in the tensile table, while the table rows themselves start at
                            // 2 under the header.
                            table.Cell().Row(2).Column(1).Element(BlockWhite).Text("4").SemiBold();
                            table.Cell().Row(2).Column(2).Element(BlockWhite).Text("Breaking Load");
                            table.Cell().Row(2).Column(3).Element(BlockWhite).Text(breaking_load);
                            table.Cell().Row(2).Column(4).Element(BlockWhite).Text("Kgf");

                            table.Cell().Row(3).Column(1).Element(BlockGrey).Text("5").SemiBold();
                            table.Cell().Row(3).Column(2).Element(BlockGrey).Text("Deformation at Break Load");
                            table.Cell().Row(3).Column(3).Element(BlockGrey).Text(elongation_break_load);
                            table.Cell().Row(3).Column(4).Element(BlockGrey).Text("mm");

                            table.Cell().Row(4).Column(1).Element(BlockWhite).Text("6").SemiBold();
                            // The compressive strength values come from the tensile_strength_*
                            // properties, so the caller fills those properties for compression
                            // tests as well.
                            table.Cell().Row(4).Column(2).Element(BlockWhite).Text("Compressive Strength at Breaking Load");
                            table.Cell().Row(4).Column(3).Element(BlockWhite).Text(tensile_strength_breaking_load);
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
                            // The label text is printed exactly as written in this string.
                            table.Cell().Row(9).Column(2).Element(BlockGrey).Text("Defomration % at Maximum Load");
                            table.Cell().Row(9).Column(3).Element(BlockGrey).Text(elongation_max_load_percent);
                            table.Cell().Row(9).Column(4).Element(BlockGrey).Text("%");
                        });

                        c.Item().AlignBottom().ExtendVertical().PaddingBottom(25, Unit.Point).Row(row =>
                        {
                            row.RelativeItem().DefaultTextStyle(x => x.FontSize(9)).Text("File Name: " + file_name);
                            row.ConstantItem(55).Text("Signature");
                        });
                    });

                    page.Footer()
                    .AlignCenter()
                    .Text(x =>
                    {
                        x.DefaultTextStyle(xi => xi.FontSize(8));
                        x.Span("Zaltador Ver." + global_data.AppVersion);
                    });
                });
            });

            // Writes the compression single-test PDF to FileLocation, replacing pdfReport first.
            pdfReport.GeneratePdf(FileLocation);
        }
        
        /// <summary>
        /// Turns a System.Drawing image into a byte array through ImageConverter so it can be
        /// handed to QuestPDF's Image element; both the logo and chartImage pass through here on
        /// each Generate call.
        /// </summary>
        static byte[] ImageToByte(Image img)
        {
            ImageConverter converter = new ImageConverter();
            return (byte[])converter.ConvertTo(img, typeof(byte[]));
        }

        /// <summary>
        /// Cell style for headings and the multi-test results: a 1-point border on white, content
        /// centred both ways, at least 50 points wide and 3 mm high; ShowOnce asks QuestPDF to
        /// render the content a single time rather than repeating it when its parent spans pages.
        /// </summary>
        static IContainer Block(IContainer container)
        {
            return container
                .Border(1)
                .Background("#ffffff")
                .ShowOnce()
                .MinWidth(50)
                .MinHeight(3, Unit.Millimetre)
                .AlignCenter()
                .AlignMiddle();
        }

        /// <summary>
        /// Same as Block but without a border, giving the white rows of the info and single-test
        /// tables.
        /// </summary>
        static IContainer BlockWhite(IContainer container)
        {
            return container
                .Border(0)
                .Background("#ffffff")
                .ShowOnce()
                .MinWidth(50)
                .MinHeight(3, Unit.Millimetre)
                .AlignCenter()
                .AlignMiddle();
        }

        /// <summary>
        /// Borderless light-grey variant used to shade rows; its minimum width is 5 points instead
        /// of 50, which makes no difference in cells that already have a fixed column width of at
        /// least 2 cm.
        /// </summary>
        static IContainer BlockGrey(IContainer container)
        {
            return container
                .Border(0)
                .Background("#eeeeee")
                .ShowOnce()
                .MinWidth(5)
                .MinHeight(3, Unit.Millimetre)
                .AlignCenter()
                .AlignMiddle();
        }

    }
}
