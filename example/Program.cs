using System;
using System.Drawing;
using ZaltaDor.Modules;

// Writes a one-sample tensile report to the path given (default report.pdf), with a made-up
// load-extension curve as its chart.
class Program
{
    static void Main(string[] args)
    {
        var chart = new Bitmap(600, 300);
        using (var g = Graphics.FromImage(chart))
        {
            g.Clear(Color.White);
            for (int x = 1; x < 600; x++)
                g.DrawLine(Pens.Blue, x - 1, Curve(x - 1), x, Curve(x));
        }

        var report = new Report_Generator
        {
            client_name = "Example Client", specimen = "Steel bar", thickness = "2", width = "10",
            length = "50", area = "20", date = DateTime.Now.ToShortDateString(), time = DateTime.Now.ToShortTimeString(),
            MaxLoad = "5000", test_Speed = "5", max_Extension = "12", materialStructure = "Solid",
            max_load = "5000", yield_load = "4000", yield_elongation = "3", elongation_break_load = "11",
            elongation_break = "22", elongation_max_load = "10", elongation_max_load_percent = "20",
            percent_offset_label = "0.2", extended_gauge_length = "", file_name = "example", chartImage = chart
        };
        var path = args.Length > 0 ? args[0] : "report.pdf";
        report.GeneratePDFReportSingleTest(path);
        Console.WriteLine("Wrote " + path);
    }

    static int Curve(int x)
    {
        return 290 - (int)(280 * Math.Sin(Math.Min(x, 500) / 500.0 * Math.PI / 2));
    }
}
