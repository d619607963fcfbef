/*
 * Checks the PDF reports that Report_Generator writes for tensile, compression, quality and core
 * compression tests. Each report goes to a unique temporary file, and its text is read back
 * through the external pdftotext tool. Filled supplies a report whose fields all hold distinct
 * text, and Chart supplies a small bitmap for the graph. Line asserts that given words sit in
 * order on one text line. Expected figures are traced from the inputs, so a change in how the
 * generator derives a value fails a line match.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Text.RegularExpressions;
using Xunit;
using ZaltaDor.Modules;

namespace ZaltaDor.Tests
{
    /// <summary>
    /// Each report is written to a temporary file and read back with pdftotext -layout, so the
    /// checks see labels and values in the order the page lays them out.
    /// </summary>
    public class ReportGeneratorTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so every test writes to its own file name and
        /// tests cannot read each other's output.
        /// </summary>
        readonly string path = Path.Combine(Path.GetTempPath(), "zaltador-" + Guid.NewGuid().ToString("N") + ".pdf");

        public void Dispose()
        {
            // File.Delete does not throw when the file is absent, which matters for the tests
            // where generation throws before any file is written.
            File.Delete(path);
        }

        static Bitmap Chart()
        {
            // A 200 by 100 white image with one diagonal line, enough to give the report a
            // non-null chart to place.
            var chart = new Bitmap(200, 100);
            using (var g = Graphics.FromImage(chart))
            {
                g.Clear(Color.White);
                g.DrawLine(Pens.Blue, 0, 99, 199, 0);
            }
            return chart;
        }

        /// <summary>A report as a caller fills it; every value is distinct text.</summary>
        static Report_Generator Filled()
        {
            return new Report_Generator
            {
                client_name = "Acme Ltd", specimen = "Rod-7", thickness = "2.5", width = "11", length = "55",
                area = "20", test_Speed = "6", max_Extension = "13.7", materialStructure = "Fibre", date = "01/02/2026",
                time = "10:30", remarks = "", MaxLoad = "5100", max_load = "5000", yield_load = "4000",
                yield_elongation = "3.1", breaking_load = "4800", elongation_break_load = "12.2", elongation_break = "24.4",
                elongation_max_load = "10.1", elongation_max_load_percent = "20.2", tensile_strength_yield_load = "1500",
                tensile_strength_breaking_load = "1700", tensile_strength_max_load = "88.8", percent_offset_label = "0.2",
                extended_gauge_length = "", file_name = "run-42", chartImage = Chart()
            };
        }

        string Text()
        {
            // The "-" argument makes pdftotext write to standard output instead of a file, and
            // -layout keeps words of one row on one line.
            var start = new ProcessStartInfo("pdftotext", "-layout \"" + path + "\" -") { UseShellExecute = false, RedirectStandardOutput = true };
            using (var process = Process.Start(start))
            {
                // Standard output is read to the end before WaitForExit, so a large page cannot
                // fill the pipe and stall both processes.
                var text = process.StandardOutput.ReadToEnd();
                process.WaitForExit();
                return text;
            }
        }

        /// <summary>The words in this order on one line of the page, with only spaces between.</summary>
        static void Line(string text, params string[] words)
        {
            // Each word is escaped, so characters such as ".", "%", "(" and "²" match literally.
            // The words are joined by " +", which allows only spaces between them, so they must
            // fall on the same line.
            Assert.Matches(new Regex(string.Join(" +", Array.ConvertAll(words, Regex.Escape))), text);
        }

        [Fact]
        public void TensileSingleReportComputesItsAnalysis()
        {
            Filled().GeneratePDFReportSingleTest(path);

            var text = Text();
            Line(text, "Client Name", "Acme Ltd", "Thickness (mm)", "2.5");
            // The expected values follow from the inputs rather than from the precomputed fields.
            // Yield 4000 / area 20 gives 200, and max load 5000 / 20 gives 250 N/mm², printed as
            // .25 kn/mm2. The field tensile_strength_max_load ("88.8") does not appear on this
            // report.
            Line(text, "Ultimate Maximum Load", "5000", "N");
            Line(text, "Ultimate Tensile Strength at Maximum Load", ".25", "kn/mm2");
            Line(text, "Ultimate Yield Stress", "200", "M.PA.");
            Line(text, "0.2% Offset yeild Strength", "200", "M.PA.");
            Line(text, "File Name: run-42", "Signature");
            // Filled leaves extended_gauge_length empty, and an empty value must leave its whole
            // row off the page.
            Assert.DoesNotContain("Extended Gauge Length", text);
        }

        [Fact]
        public void ExtendedGaugeLengthAddsItsRow()
        {
            var report = Filled();
            report.extended_gauge_length = "7.5";
            report.GeneratePDFReportSingleTest(path);

            // The new row follows the width value "11" on the same line.
            Line(Text(), "11", "Extended Gauge Length %", "7.5", "%");
        }

        [Fact]
        public void NonNumericLoadOrAreaThrowsAndWritesNoFile()
        {
            var report = Filled();
            report.max_load = "abc";
            // Both calls must throw FormatException. One has a non-numeric load and the other an
            // empty area.
            Assert.Throws<FormatException>(() => report.GeneratePDFReportSingleTest(path));
            report.max_load = "5000";
            report.area = "";
            Assert.Throws<FormatException>(() => report.GeneratePDFReportSingleTest(path));
            // The check after both failures confirms that neither call created the file.
            Assert.False(File.Exists(path));
        }

        [Fact]
        public void TensileMultiReportListsTestsAndAverage()
        {
            // The last element of each array is printed as the Average row, not as a test. For
            // example, 510, 520 and 530 average to 520, so four entries give Test 1 to Test 3 plus
            // Average, and no Test 4.
            Filled().GeneratePDFReportMultiTest(path, new[] { "510", "520", "530", "520" }, new[] { "410", "420", "430", "420" },
                new[] { "11", "12", "13", "12" }, new[] { "21", "22", "23", "22" });

            var text = Text();
            Line(text, "Test 1", "510", "410", "11", "21");
            Line(text, "Test 3", "530", "430", "13", "23");
            Line(text, "Average", "520", "420", "12", "22");
            Assert.DoesNotContain("Test 4", text);
        }

        [Fact]
        public void EmptyElongationArrayThrows()
        {
            // With an empty third array, indexing it throws IndexOutOfRangeException instead of
            // producing a report.
            Assert.Throws<IndexOutOfRangeException>(() => Filled().GeneratePDFReportMultiTest(path, new[] { "1" }, new[] { "1" }, new string[0], new[] { "1" }));
        }

        [Fact]
        public void CompressionSingleReportUsesCompressionCaptions()
        {
            Filled().Generate_Compression_PDFReportSingleTest(path);

            var text = Text();
            // Unlike the tensile report, the compression report shows max_Extension as the
            // deformation. It also prints tensile_strength_max_load (88.8) as given, instead of
            // deriving it from load and area.
            Line(text, "Max Deformation. (mm)", "13.7");
            Line(text, "Maximum Load", "5000", "Kgf");
            Line(text, "Compressive Strength at Maximum Load", "88.8", "M.PA.");
        }

        [Fact]
        public void CompressionMultiReportListsTestsAndAverage()
        {
            Filled().Generate_Compression_PDFReportMultiTest(path, new[] { "61", "63", "62" }, new[] { "51", "53", "52" },
                new[] { "1.5", "2.5", "2" }, new[] { "3.5", "4.5", "4" });

            var text = Text();
            Line(text, "Max Deformation. (mm)", "13.7");
            // The two deformation column headers share one line. "Peak Load" is only checked as
            // present, since pdftotext may place it on another line.
            Line(text, "Deformation % at", "Deformation % at");
            Assert.Contains("Peak Load", text);
            // Three entries give Test 1, Test 2 and Average. For example, 1.5 and 2.5 average to
            // 2, which is the third element.
            Line(text, "Test 2", "63", "53", "2.5", "4.5");
            Line(text, "Average", "62", "52", "2", "4");
        }

        /// <summary>
        /// The six extra strings for the quality report. Five of them are rejected with
        /// IndexOutOfRangeException in ShortExtraDataThrows.
        /// </summary>
        static readonly string[] Extra = { "SR-9", "C-77", "Ravi", "M-3", "ASTM D638", "40" };

        [Fact]
        public void QualitySingleReportConvertsUnitsAndPasses()
        {
            var report = Filled();
            report.area = "250";
            report.max_load = "500";
            report.GeneratePDFReportSingleTest_Custom(path, Extra);

            var text = Text();
            Line(text, "Test Sr No", "SR-9", "Test Date", "01/02/2026");
            Line(text, "Ref. Standard", "ASTM D638");
            // Rows carry their row number first. The area 250 is printed as 25 cm², the stored
            // 1500 yield strength as 15 N/cm², and max load 500 over area 250 as 2 N/cm².
            Line(text, "1", "Area", "25", "cm²");
            Line(text, "6", "Tensile Strength at Yield", "15", "N/cm²");
            Line(text, "8", "Tensile Strength at Max", "2", "N/cm²");
            Line(text, "3", "Yield Elongation", "3.1", "mm");
            Line(text, "5", "Break Elongation", "12.2", "mm");
            Line(text, "11", "Max Elongation", "10.1", "mm");
            Assert.Contains("Passed", text);
        }

        [Fact]
        public void QualitySingleReportWithoutChartKeepsGraphHeading()
        {
            var report = Filled();
            report.chartImage = null;
            report.remarks = "Necked early";
            report.GeneratePDFReportSingleTest_Custom(path, Extra);

            var text = Text();
            Assert.Contains("Graph View", text);
            Assert.Contains("Necked early", text);
            // With the chart removed and remarks set, the Graph View heading and the remarks still
            // print, but no "Passed" verdict does.
            Assert.DoesNotContain("Passed", text);
        }

        [Fact]
        public void ShortExtraDataThrows()
        {
            Assert.Throws<IndexOutOfRangeException>(() => Filled().GeneratePDFReportSingleTest_Custom(path, new[] { "1", "2", "3", "4", "5" }));
            Assert.False(File.Exists(path));
        }

        [Fact]
        public void QualityMultiReportHasOneRowPerSample()
        {
            Filled().GeneratePDFReportMultiTest_Custom(path, new[] { "900", "950" }, new[] { "800", "850" },
                new[] { "1250", "1300" }, new[] { "1400", "1475" }, Extra);

            var text = Text();
            // The third and fourth arrays appear divided by 100. For example, 1250 becomes 12.5
            // and 1475 becomes 14.75, each on the row numbered for its sample.
            Line(text, "1", "900", "800", "12.5", "14");
            Line(text, "2", "950", "850", "13", "14.75");
            Assert.Contains("Passed", text);
        }

        static string[] CoreData(string strength, string lower, string upper)
        {
            // The core report reads 21 values by index. Unused slots get distinct text
            // "v0".."v20", so a misplaced index shows up as the wrong "v" text. For example, index
            // 14 appears as the remarks.
            var data = new string[21];
            for (int i = 0; i < data.Length; i++)
                data[i] = "v" + i;
            data[16] = strength;
            // Index 20 is the length in mm. Strength 12.5 per 250 mm scales to 12.5 × 1000 / 250 =
            // 50 per metre.
            data[20] = "250";
            data[13] = lower;
            data[12] = upper;
            return data;
        }

        [Fact]
        public void CoreCompressionReportScalesStrengthPerMetre()
        {
            new Report_Generator().GeneratePDFCustom(path, Chart(), CoreData("12.5", "10", "15"));

            var text = Text();
            Line(text, "Core Compression Strength:", "12.5 kgf/250mm or 50 kg/mtr");
            Line(text, "Lower Limit:", "10", "Upper Limit:", "15");
            Assert.Contains("Test Result : PASS", text);
            Assert.Contains("Remarks: v14", text);
        }

        [Theory]
        [InlineData("10", "10", "15", "PASS")]
        [InlineData("15", "10", "15", "PASS")]
        [InlineData("9.99", "10", "15", "FAIL")]
        [InlineData("15.01", "10", "15", "FAIL")]
        [InlineData("12", "15", "10", "FAIL")]
        public void CoreCompressionVerdictKeepsBothLimits(string strength, string lower, string upper, string verdict)
        {
            new Report_Generator().GeneratePDFCustom(path, Chart(), CoreData(strength, lower, upper));

            Assert.Contains("Test Result : " + verdict, Text());
        }
    }
}
