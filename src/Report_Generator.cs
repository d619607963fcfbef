/*
 * Builds a one-page A4 core compression test report as a PDF from a string array and a chart
 * image, then writes it to a file. GeneratePDFCustom lays out a centred title and a two-column
 * table whose cells take values from fixed positions in inputData. From those values it works out
 * a per-metre strength figure and a pass or fail verdict. The composed document is kept in
 * pdfReport and then rendered to the given path. The values come only from the inputData and image
 * arguments, not from the string properties or chartImage.
 */
using QuestPDF.Elements;
using QuestPDF.Elements.Table;
using QuestPDF.Fluent;
using QuestPDF.Helpers;
using QuestPDF.Infrastructure;
using System.Drawing;

namespace ZaltaDor.Modules
{
    public partial class Report_Generator
    {
        //Report
        QuestPDF.Fluent.Document pdfReport;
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
        public string MaxLoad { get; set; }
        public string loadcell_val { get; set; }
        public string yield_load { get; set; }
        public string yield_elongation { get; set; }
        public string tensile_strength_yield_load { get; set; }
        public string breaking_load { get; set; }
        public string tensile_strength_breaking_load { get; set; }
        public string elongation_break_load { get; set; }
        public string tenacity_breaking_load { get; set; }
        public string elongation_break { get; set; }
        public string max_load { get; set; }
        public string elongation_max_load { get; set; }
        public string tensile_strength_max_load { get; set; }
        public string tenacity_max_load { get; set; }
        public string offset_yield_strength { get; set; }
        public string elongation_max_load_percent { get; set; }
        public string modulus_elasticity { get; set; }        
        public string extended_gauge_length { get; set; }

        public string file_name { get; set; }

        public Image chartImage { get; set; }

        public string percent_offset_label{get;set;}


        public Report_Generator()
        {

        }

        /// <summary>
        /// inputData must hold at least 21 entries, because indices 0 to 20 are read, otherwise an
        /// IndexOutOfRangeException is thrown. Entries 12, 13, 16 and 20 must parse as numbers
        /// under the current culture, or Parse throws a FormatException.
        /// </summary>
        public void GeneratePDFCustom(string FileLocation, Image image, string[] inputData)
        {
            pdfReport = QuestPDF.Fluent.Document.Create(container =>
            {
                container.Page(page =>
                {
                    page.Size(PageSizes.A4);
                    // A 5 mm margin leaves 200 mm of width on A4, enough for the two 7 cm columns
                    // (14 cm) defined below.
                    page.Margin(5, Unit.Millimetre);
                    page.PageColor("#ffffff");
                    page.DefaultTextStyle(x => x.FontSize(10));

                    page.Header()
                    .AlignCenter()
                    .AlignMiddle()
                    .Padding(10, Unit.Point)
                    .Row(row =>
                    {
                        row.RelativeItem().AlignCenter().DefaultTextStyle(x => x.FontSize(18)).Text("Core Compression Test Report");
                    });

                    page.Content().Column(c =>
                    {

                       c.Item().AlignCenter().Table(table =>
                       {
                            table.ColumnsDefinition(col =>
                            {
                                col.ConstantColumn(7, Unit.Centimetre);
                                col.ConstantColumn(7, Unit.Centimetre);
                            });

                            // Every cell is placed by explicit row and column numbers, so the
                            // array positions are not in row order: [19] is the date and time,
                            // [15] the test speed, [14] the remarks and [18] the file name.
                            table.Cell().Row(1).Column(1).Text("Test No.:");
                            table.Cell().Row(1).Column(2).Text(inputData[0]);
                            table.Cell().Row(2).Column(1).Text("Test Date & Time:");
                            table.Cell().Row(2).Column(2).Text(inputData[19]);
                            table.Cell().Row(3).Column(1).Text("Reference / ARN No.:");
                            table.Cell().Row(3).Column(2).Text(inputData[1]);
                            table.Cell().Row(4).Column(1).Text("Supplier / Customer Name:");
                            table.Cell().Row(4).Column(2).Text(inputData[2]);
                            table.Cell().Row(5).Column(1).Text("Product Name:");
                            table.Cell().Row(5).Column(2).Text(inputData[3]);
                            table.Cell().Row(6).Column(1).Text("Specification:");
                            table.Cell().Row(6).Column(2).Text(inputData[4]);
                            table.Cell().Row(7).Column(1).Text("Batch No:");
                            table.Cell().Row(7).Column(2).Text(inputData[5]);
                            table.Cell().Row(8).Column(1).Text("LoadCell: " + inputData[6]);
                            table.Cell().Row(8).Column(2).Text("Deflection Preload: "+ inputData[7]);
                            table.Cell().Row(9).Column(1).Text("Test Method: "+ inputData[8]);
                            table.Cell().Row(9).Column(2).Text("Test Speed:  "+ inputData[15] +"  mm/min");
                            table.Cell().Row(10).Column(1).Text("Test Target: "+inputData[9]);
                            table.Cell().Row(10).Column(2).Text("Stop @ BreakPoint");
                            table.Cell().Row(11).Column(1).Text("Load SetPoint:  "+inputData[10]);
                            table.Cell().Row(11).Column(2).Text("Deflection SetPoint: "+ inputData[11]);
                            table.Cell().Row(12).Column(1).Text("Pass/Fail Target:  Max Load");
                            // The label order is lower then upper, but the values come from [13]
                            // and [12], the same pair the pass/fail test below treats as lower and
                            // upper limit.
                            table.Cell().Row(12).Column(2).Text("Lower Limit:  " + inputData[13] + "  Upper Limit: "+ inputData[12]);

                            // The chart spans both columns in its own row, and the empty row after
                            // it adds space before the results.
                            table.Cell().Row(13).ColumnSpan(2).Element(BlockWhite).Image(ImageToByte(image));
                            table.Cell().Row(14).ColumnSpan(2).Element(BlockWhite).Text("");

                            table.Cell().Row(15).Column(1).Text("Core Compression Strength:");
                            // The per-metre figure scales the load from the sample length in [20]
                            // up to 1000 mm. For example, 50 kgf over 100 mm gives 50 × (1000 /
                            // 100) = 500 kg/mtr. A length of 0 makes the double division infinite
                            // instead of throwing.
                            table.Cell().Row(15).Column(2).Text(inputData[16]+ " kgf/" + inputData[20]+"mm or "+ (double.Parse(inputData[16])* (1000/double.Parse(inputData[20]))).ToString("0.##") + " kg/mtr");
                            table.Cell().Row(16).Column(1).Text("Deflection/Deformation:");
                            table.Cell().Row(16).Column(2).Text(inputData[17]+" mm");

                            // The limits are inclusive, and the comparison parses the values as
                            // float while the strength line above uses double. For example, with a
                            // lower limit of 40 and an upper limit of 60, a load of 60 or 40 gives
                            // PASS and 60.5 gives FAIL. Only column 1 of row 17 is filled.
                            if (float.Parse(inputData[16]) <= float.Parse(inputData[12]) && float.Parse(inputData[16]) >= float.Parse(inputData[13]))
                                table.Cell().Row(17).Column(1).Text("Test Result : PASS").FontColor("#388e3c");
                            else
                                table.Cell().Row(17).Column(1).Text("Test Result : FAIL").FontColor("#e53935");

                            // Seven empty 14-point rows add vertical space between the verdict and
                            // the remarks line.
                            table.Cell().Row(18).ColumnSpan(2).Element(BlockWhite).Text("").FontSize(14);
                            table.Cell().Row(19).ColumnSpan(2).Element(BlockWhite).Text("").FontSize(14);
                            table.Cell().Row(20).ColumnSpan(2).Element(BlockWhite).Text("").FontSize(14);
                            table.Cell().Row(21).ColumnSpan(2).Element(BlockWhite).Text("").FontSize(14);
                            table.Cell().Row(22).ColumnSpan(2).Element(BlockWhite).Text("").FontSize(14);
                            table.Cell().Row(23).ColumnSpan(2).Element(BlockWhite).Text("").FontSize(14);
                            table.Cell().Row(24).ColumnSpan(2).Element(BlockWhite).Text("").FontSize(14);
                            table.Cell().Row(25).ColumnSpan(2).Element(BlockWhite).Text("Remarks: " + inputData[14]).FontSize(11);

                            table.Cell().Row(26)
                                .ColumnSpan(2)
                                .Element(BlockWhite)
                                .Text("Tested on Core Compression Tester.      Model no: BXDP 102     Make: Ixrora Enterprises")
                                .FontSize(9);
                            
                            // The footer combines the application version from global_data with
                            // the file name passed in [18].
                            table.Cell().Row(27)
                                .ColumnSpan(2)
                                .Element(BlockWhite)
                                .Text("Zaltador Ver: " + global_data.AppVersion + "    File:"+inputData[18])
                                .FontSize(9);

                        });
                    });
                });
            });

            // Rendering happens only here, so nothing is written to FileLocation until the whole
            // layout has been described above.
            pdfReport.GeneratePdf(FileLocation);
        }
    }
}
