/*
 * Builds a one-page-layout A4 tensile and elongation test report as a PDF with QuestPDF and writes
 * it to a file path. The report has a repeated header, a four-column details table, a sample
 * details box, an optional chart image and a results table with one row per test. It ends with a
 * remarks box and a footer. Besides its array arguments, it reads instance fields such as date,
 * client_name, specimen, chartImage and remarks. Static helpers supply the bordered cell style and
 * the chart-to-bytes conversion, and two converters turn kg-based strings into SI units, returning
 * 0 when parsing fails.
 */
using System;
using System.IO;
using QuestPDF.Fluent;
using QuestPDF.Helpers;
using QuestPDF.Infrastructure;


namespace ZaltaDor.Modules
{
    public partial class Report_Generator
    {
        /// <summary>
        /// maxLoad sets the number of result rows, so breakLoad, elongMax and elongBreak must each
        /// have at least that many entries. extradata must hold at least six entries, indices 0 to
        /// 5. The layout is only described here; the chained GeneratePdf call at the end renders it
        /// and writes the file at filePath.
        /// </summary>
        public void GeneratePDFReportMultiTest_Custom(
    string filePath,
    string[] maxLoad,
    string[] breakLoad,
    string[] elongMax,
    string[] elongBreak,
     string[] extradata)
        {
            // Document.Create only records the layout callbacks, and nothing is drawn until
            // GeneratePdf runs them.
            Document.Create(container =>
            {
                container.Page(page =>
                {
                    /********************************************** Page setup ************************************/
                    page.Margin(20);
                    // The margin of 20 is in points, QuestPDF's default unit, on each side of the
                    // A4 page.
                    page.Size(PageSizes.A4);

                    /*************************************** Default Style ********************************************/
                    page.DefaultTextStyle(x => x.FontSize(10));

                    /************************************ Header *************************************************/

                    page.Header().Column(col =>
                    {
                        // QuestPDF repeats header content on every page, so these two title lines
                        // appear on each page if the report overflows.
                        col.Item().AlignCenter().Text("QUALITY CONTROL DEPARTMENT").FontSize(14).Bold();
                        col.Item().AlignCenter().Text("TENSILE AND ELONGATION TEST REPORT").FontSize(12).Bold();
                    });

                    /*************************************** Content *************************************************/
                    page.Content().Column(col =>
                    {
                        // Puts 10 points of vertical gap between each stacked section below.
                        col.Spacing(10);

                        /************************************** Sample Details & Graph***************************************************/
                        col.Item().Table(table =>
                        {
                            // Define table columns
                            table.ColumnsDefinition(columns =>
                            {
                                // Four equal columns hold two label/value pairs per row.
                                columns.RelativeColumn(1); // for first column in row
                                columns.RelativeColumn(1); // for second column
                                columns.RelativeColumn(1); // third column of table
                                columns.RelativeColumn(1); // fourth column of table

                            });

                            
                          
                            // Row 1
                            table.Cell().Element(CellStyle).Text("Test Sr No");
                            // Cells fill left to right and wrap after four, so each group of four
                            // Cell calls forms one row, and a missing cell shifts every later one.
                            table.Cell().Element(CellStyle).Text(extradata[0]);
                            table.Cell().Element(CellStyle).Text("Test Date");
                            table.Cell().Element(CellStyle).Text(date);
                            

                            // Row 2
                            table.Cell().Element(CellStyle).Text("Customer Name");
                            // ColumnSpan(3) lets the customer name fill the rest of the row, which
                            // is why Row 2 uses only two Cell calls.
                            table.Cell().ColumnSpan(3).Element(CellStyle).Text(client_name);
                            

                            // Row 3
                            table.Cell().Element(CellStyle).Text("Customer Code");
                            table.Cell().Element(CellStyle).Text(extradata[1]);
                            table.Cell().Element(CellStyle).Text("Test Time");
                            table.Cell().Element(CellStyle).Text(time);
                            

                            // Row 4
                            table.Cell().Element(CellStyle).Text("Operator Name");
                            table.Cell().Element(CellStyle).Text(extradata[2]);
                            table.Cell().Element(CellStyle).Text("Model No");
                            table.Cell().Element(CellStyle).Text(extradata[3]);
                            



                        });
                        // Sample details sit in a bordered, padded box with a bold title above an
                        // inner table.
                        col.Item().Border(1).Padding(5).Column(inner =>
                        {
                            inner.Item().Text("Sample Details").Bold();
                            inner.Item().Table(table =>
                            {
                                table.ColumnsDefinition(columns =>
                                {
                                    columns.RelativeColumn(1); // for first column in row
                                    columns.RelativeColumn(1); // for second column
                                    columns.RelativeColumn(1); // third column of table
                                    columns.RelativeColumn(1); // fourth column of table

                                });

                                // Seven label/value pairs make 14 cells, giving three full rows
                                // plus a final row whose speed pair fills only the first two
                                // columns.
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

                        });

                                col.Item().Border(1).Padding(5).Column(inner =>
                                {
                                    inner.Item().Text("Graph View").Bold();
                                // The "Graph View" title always prints, while the image is added
                                // only when chartImage is set and is fitted inside a
                                // 200-point-high area.
                                if (chartImage != null)
                                    inner.Item().Height(200).AlignCenter().Image(
                                        ImageToByte(chartImage),
                                        ImageScaling.FitArea
                                    );

                                    



                                });

                                col.Item().Border(1).Padding(5).Column(inner =>
                                {
                                    inner.Item().Text("Obtained Results").Bold();

                                    inner.Item().Table(table =>
                                    {
                                        table.ColumnsDefinition(c =>
                                        {
                                            // A fixed 40-point serial-number column, with the four
                                            // measurement columns sharing the remaining width
                                            // equally.
                                            c.ConstantColumn(40);
                                            c.RelativeColumn(); // Max Force
                                            c.RelativeColumn(); // Break Force
                                            c.RelativeColumn(); // Elong % Max
                                            c.RelativeColumn(); // Elong % Break

                                        });



                                        table.Cell().Element(CellStyle).Text("Sr No");
                                        table.Cell().Element(CellStyle).Text("Max Force (N)");
                                        table.Cell().Element(CellStyle).Text("Break Force (N)");
                                        table.Cell().Element(CellStyle).Text("Elong % Max (cm)");
                                        table.Cell().Element(CellStyle).Text("Elong % Break (cm)");


                                        // Every array is indexed with the same i, so an array
                                        // shorter than maxLoad throws IndexOutOfRangeException
                                        // while the layout is built.
                                        for (int i = 0; i < maxLoad.Length; i++)
                                        {
                                            // Add data rows
                                            table.Cell().Element(CellStyle).Text($"{i + 1}");
                                            table.Cell().Element(CellStyle).Text(maxLoad[i]);
                                            table.Cell().Element(CellStyle).Text(breakLoad[i]);
                                            // Elongation strings are parsed and divided by 100, so
                                            // "250" prints as 2.5. double.Parse uses the current
                                            // culture and throws FormatException on non-numeric
                                            // text.
                                            table.Cell().Element(CellStyle).Text($"{double.Parse(elongMax[i])/100}");
                                            table.Cell().Element(CellStyle).Text($"{double.Parse(elongBreak[i])/100}");
                                        }
                                        
                                    });
                                });

                                col.Item().Border(1).Padding(5).Column(inner =>
                                {
                                    inner.Item().Text("Remarks").Bold();
                                    // A null or empty remarks field prints as "Passed".
                                    inner.Item().Text(string.IsNullOrEmpty(remarks) ? "Passed" : remarks);
                                });
                            });

                            /******************************* Footer *************************************/
                            page.Footer().AlignCenter().Text("Generated by ZaltaDor");
                        });
                    }).GeneratePdf(filePath);
                }



                /// <summary>
                /// Multiplies by 0.0980665, the MPa value of 1 kgf/cm², so "100" gives 9.80665.
                /// Unparseable text returns 0, which cannot be told apart from a real zero reading.
                /// </summary>
                double KgCm2ToMPa(string value)
        {
            if (double.TryParse(value, out double kgPerCm2))
                return (kgPerCm2 * 0.0980665);
            return 0;
        }

        /// <summary>
        /// Multiplies by standard gravity, 9.80665, so "2" gives 19.6133 N. Unparseable text
        /// returns 0.
        /// </summary>
        double KgToNewton(string kgValue)
        {
            if (double.TryParse(kgValue, out double kgVal))
                return (kgVal * 9.80665); // Convert kg to N
            return 0;
        }


        /// <summary>
        /// QuestPDF's Image takes encoded bytes, so System.Drawing's ImageConverter serializes the
        /// chart into a byte array first.
        /// </summary>
        static byte[] ImageToByte(System.Drawing.Image img)
                {
                    var converter = new System.Drawing.ImageConverter();
                    return (byte[])converter.ConvertTo(img, typeof(byte[]));
                }

                /// <summary>
                /// Passed to Element for every table cell, giving each one a 1-point border, 3
                /// points of padding and vertical centring.
                /// </summary>
                static IContainer CellStyle(IContainer container)
                {
                    return container.Border(1).Padding(3).AlignMiddle();
                }



                /********************************** style*******************************/
                static IContainer Block(IContainer container)
                {
                    // Bordered white block: ShowOnce keeps its content from repeating when the
                    // layout spans pages. The block has a 50-point minimum width and a 3 mm
                    // minimum height, with content centred both ways.
                    return container
                        .Border(1)
                        .Background("#ffffff")
                        .ShowOnce()
                        .MinWidth(50)
                        .MinHeight(3, Unit.Millimetre)
                        .AlignCenter()
                        .AlignMiddle();
                }

                static IContainer BlockWhite(IContainer container)
                {
                    // Same as Block but with a zero-width border, so only the white fill shows.
                    return container
                         .Border(0)
                         .Background("#ffffff")
                         .ShowOnce()
                        .MinWidth(50)
                        .MinHeight(3, Unit.Millimetre)
                        .AlignCenter()
                        .AlignMiddle();
                }


                static IContainer BlockGrey(IContainer container)
                {
                    // Borderless light-grey variant whose minimum width is 5 points instead of 50,
                    // so it can shrink to narrower columns.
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
