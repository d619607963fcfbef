/*
 * Draws a small load–extension curve into a 600×300 bitmap, fills one Report_Generator with fixed
 * test values and that bitmap, and hands a path under the first argument to each of its seven
 * report methods in turn. The same generator object serves every report, and the core report is
 * also given the bitmap directly. After the reports it prints the serial ports found. Only when a
 * second argument names a port does it open that port at 9600, send one command and close it.
 */
using System;
using System.Drawing;
using System.IO;
using ZaltaDor.Modules;

// Does the caller's part: Example.exe OUTDIR [PORT]. Fills one Report_Generator with a test's
// values and a chart, writes the seven reports into OUTDIR, lists the serial ports and, with
// PORT, opens it at 9600, sends one command and closes it again.
class Program
{
    static void Main(string[] args)
    {
        var chart = new Bitmap(600, 300);
        // The Graphics is disposed once the curve is drawn, but the bitmap stays in use, as
        // chartImage and as the core report's argument.
        using (var g = Graphics.FromImage(chart))
        {
            g.Clear(Color.White);
            // The two arrays are paired by index: point i is (extension[i], load[i]), so both must
            // keep the same length.
            double[] extension = { 0, 1, 2, 3, 4, 6, 8, 10, 11, 12 }, load = { 0, 900, 1800, 2700, 3600, 4400, 4900, 5000, 4900, 4800 };
            // Scale is 45 pixels per extension unit and one pixel per 18 load units, measured up
            // from y = 290. For example, the peak (10, 5000) lands at x = 450, y ≈ 12.2, and
            // extension 12 lands at x = 540, inside the 600-pixel width. Starting at i = 1 joins
            // each point to the one before it.
            for (int i = 1; i < load.Length; i++)
                g.DrawLine(Pens.Blue, (float)(extension[i - 1] * 45), (float)(290 - load[i - 1] / 18), (float)(extension[i] * 45), (float)(290 - load[i] / 18));
        }

        var report = new Report_Generator
        {
            client_name = "Example Client", specimen = "Steel bar", thickness = "2", width = "10",
            length = "50", area = "20", date = DateTime.Now.ToShortDateString(), time = DateTime.Now.ToShortTimeString(),
            MaxLoad = "5000", test_Speed = "5", max_Extension = "12", materialStructure = "Solid",
            max_load = "5000", yield_load = "4000", yield_elongation = "3", breaking_load = "4800",
            elongation_break_load = "11", elongation_break = "22", elongation_max_load = "10",
            elongation_max_load_percent = "20", tensile_strength_yield_load = "200",
            tensile_strength_breaking_load = "240", tensile_strength_max_load = "250",
            percent_offset_label = "0.2", extended_gauge_length = "", remarks = "None",
            file_name = "example", chartImage = chart
        };
        string[] maxLoads = { "5000", "5100" }, breakLoads = { "4800", "4900" }, elongLoad = { "20", "21" }, elongBreak = { "22", "23" };
        string[] extra = { "1", "C-01", "Operator", "M-1", "ASTM D638", "25" };
        string[] core = { "1", "R-01", "Example Client", "Core", "Spec", "B-1", "500 kgf", "0.5", "Standard", "Break",
            "10", "5", "15", "10", "None", "5", "12.5", "3", "example", DateTime.Now.ToString(), "250" };

        // args[0] is required: without it this line throws before any report is written.
        // CreateDirectory does nothing if the folder already exists.
        Directory.CreateDirectory(args[0]);
        // Single-path methods fit Action<string> as method groups. The lambdas capture the shared
        // arrays, so every writer takes only the output path.
        var reports = new (string Name, Action<string> Write)[]
        {
            ("tensile-single.pdf", report.GeneratePDFReportSingleTest),
            ("tensile-multi.pdf", p => report.GeneratePDFReportMultiTest(p, maxLoads, breakLoads, elongLoad, elongBreak)),
            ("compression-single.pdf", report.Generate_Compression_PDFReportSingleTest),
            ("compression-multi.pdf", p => report.Generate_Compression_PDFReportMultiTest(p, maxLoads, breakLoads, elongLoad, elongBreak)),
            ("quality-single.pdf", p => report.GeneratePDFReportSingleTest_Custom(p, extra)),
            ("quality-multi.pdf", p => report.GeneratePDFReportMultiTest_Custom(p, maxLoads, breakLoads, elongLoad, elongBreak, extra)),
            ("core-compression.pdf", p => report.GeneratePDFCustom(p, chart, core))
        };
        // Nothing here catches exceptions, so a failure in one writer ends the run and leaves the
        // later reports unwritten.
        foreach (var (name, write) in reports)
        {
            var path = Path.Combine(args[0], name);
            write(path);
            Console.WriteLine("Wrote " + path);
        }

        var serial = new serialModule();
        Console.WriteLine("Ports: " + string.Join(", ", serial.GetAvailablePorts()));
        if (args.Length < 2)
            return;
        // Type.GetType("Mono.Runtime") is non-null only under Mono, so the Harmony patch is
        // applied there alone, and always ahead of OpenPort.
        if (Type.GetType("Mono.Runtime") != null)
            MonoSerialThreshold.Apply();
        // The callback is registered before OpenPort, so it is already in place once the port is
        // open.
        serial.RegisterDataReceivedCallback(packet => Console.WriteLine("Packet: " + packet));
        serial.OpenPort(args[1], 9600);
        Console.WriteLine("Connected: " + serial.isConnected() + " on " + serial.currentPort());
        serial.WriteData("START\r");
        serial.ClosePort();
    }
}
