/*
 * Checks the converter end to end, plus its least-squares fit on its own. The first test writes
 * Shift_JIS CSVs for five waves into a fresh temp directory and runs the program's entry point
 * there with console output captured. It then checks the per-unit point files, the Actual and Calc
 * summaries and the console report.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Xunit;

public class ProgramTests
{
    /// <summary>
    /// Inputs are written and per-unit files read back in this encoding, so Japanese unit names
    /// survive the round trip.
    /// </summary>
    static readonly Encoding Sjis = Encoding.GetEncoding("Shift_JIS");

    // Columns 10 and 11 hold a size and its HP, columns 13 and 14 a second pair or nothing.
    static string Row(string unit, string size, string hp, string size2 = "", string hp2 = "")
    {
        // Row("サラマンダー", "1500", "150") leaves the second pair empty, so the line ends in a bare
        // comma.
        return unit + ",,,,,,,,," + size + "," + hp + ",," + size2 + "," + hp2;
    }

    [Fact]
    public void MainConvertsTheCsvsThenWritesActualAndCalc()
    {
        string dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        Directory.CreateDirectory(dir);
        string header = "name,,,,,,,,,size,hp,,size2,hp2\r\n";
        foreach (string wave in new[] { "水", "風", "光", "闇" })
            File.WriteAllText(Path.Combine(dir, wave + ".csv"), header, Sjis);
        File.WriteAllText(Path.Combine(dir, "炎.csv"), header
            + Row("ドラゴン", "1000", "100", "2000", "300") + "\r\n"
            + Row("サラマンダー", "1500", "150") + "\r\n"
            + Row("スライム", "1740", "174") + "\r\n"
            + Row("スライム", "1800", "181") + "\r\n", Sjis);
        // A unit file with no lines has no points to fit.
        Directory.CreateDirectory(Path.Combine(dir, "闇"));
        File.WriteAllText(Path.Combine(dir, "闇", "空.txt"), "");

        // The working directory and console are global, so both are saved here and restored in the
        // finally block even if Main throws.
        string before = Environment.CurrentDirectory;
        TextWriter console = Console.Out;
        StringWriter output = new StringWriter();
        try
        {
            Environment.CurrentDirectory = dir;
            Console.SetOut(output);
            // The temp directory is the working directory here, so Main's outputs are checked
            // under it.
            typeof(Converter).Assembly.EntryPoint.Invoke(null, null);
        }
        finally
        {
            Console.SetOut(console);
            Environment.CurrentDirectory = before;
        }

        Assert.Equal(new[] { "1000 100", "2000 300" }, File.ReadAllLines(Path.Combine(dir, "炎", "ドラゴン.txt"), Sjis));
        Assert.Equal(new[] { "1740 174", "1800 181" }, File.ReadAllLines(Path.Combine(dir, "炎", "スライム.txt"), Sjis));
        // Directory.GetFiles gives the units in no set order, so the lines read are sorted.
        Assert.Equal(new[] { "サラマンダー 1500 150", "スライム 1740 174", "ドラゴン 2000 300" },
            File.ReadAllLines(Path.Combine(dir, "Actual", "炎.txt")).OrderBy(l => l, StringComparer.Ordinal));
        // ドラゴン's fit is 0.2x - 100, as in the second test, which gives 0.2 * 1750 - 100 = 250 at
        // 1750.
        Assert.Equal(new[] { "サラマンダー 1500 150", "スライム 1750 176", "ドラゴン 1750 250" },
            File.ReadAllLines(Path.Combine(dir, "Calc", "炎.txt")).OrderBy(l => l, StringComparer.Ordinal));
        Assert.Empty(File.ReadAllLines(Path.Combine(dir, "Calc", "水.txt")));
        // The empty unit file still gets a line, with both values zero.
        Assert.Equal(new[] { "空 0 0" }, File.ReadAllLines(Path.Combine(dir, "Actual", "闇.txt")));
        Assert.Equal(new[] { "空 0 0" }, File.ReadAllLines(Path.Combine(dir, "Calc", "闇.txt")));
        Assert.Contains("ドラゴン　　　　　　　　-> ok", output.ToString());
        Directory.Delete(dir, true);
    }

    [Fact]
    public void LeastSquaresGivesSlopeAndIntercept()
    {
        Tuple<double, double> res = new LeastSquaresMethod().Calc(new List<long> { 1000, 2000 }, new List<long> { 100, 300 });
        // Slope is (300 - 100) / (2000 - 1000) = 0.2; the intercept is 100 - 0.2 * 1000 = -100,
        // both compared to nine decimal places.
        Assert.Equal(0.2, res.Item1, 9);
        Assert.Equal(-100, res.Item2, 9);
    }
}
