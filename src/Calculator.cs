/*
 * Turns each wave's folder of size/hp point files into two summaries per file. Actual/<wave>.txt
 * gets the recorded point whose size lies nearest 1750, and Calc/<wave>.txt gets an hp at size
 * 1750 read off a least-squares line through the points. Main runs Converter first, which fills
 * the per-wave folders that Calculator lists. LeastSquaresMethod keeps the means in fields that
 * its helpers read, so Calc sets them before calling those helpers.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Collections.Generic;

internal class Program
{
    static void Main()
    {
        Converter cv = new Converter();
        cv.Run();
        Calculator c = new Calculator();
        c.Run();
    }
}
// Least Squares Method
public class LeastSquaresMethod{
    /// <summary>
    /// Means set by Calc and read by standard_deviation and covariance; those helpers give wrong
    /// results if called before Calc.
    /// </summary>
    double mx = 0.0,my = 0.0;
    double sx = 0.0;
    double cov = 0.0;
    /// <summary>
    /// Fits hp = a*size + b with slope a = covariance / variance and intercept b = my - a*mx, both
    /// using population (divide by N) statistics. For sizes 1000, 2000 and hps 100, 200: means 1500
    /// and 150, variance 250000, covariance 25000, so a = 0.1 and b = 0.
    /// </summary>
    public Tuple<double, double> Calc(List<long> sizes, List<long> hps){
        mx = sizes.Average();
        my = hps.Average();
        sx = standard_deviation(sizes);
        cov = covariance(sizes, hps);
        double a = cov / (sx * sx);
        double b = my - a * mx;
        return new Tuple<double, double>(a, b);
    }
    double standard_deviation(List<long> sizes){
        double sum = 0.0;
        foreach(long size in sizes){
            sum += (size-mx) * (size-mx);
        }
        sum /= sizes.Count();
        sum = Math.Sqrt(sum);
        return sum;
    }
    double covariance(List<long> sizes, List<long> hps){
        double sum = 0.0;
        for(int i = 0; i < sizes.Count(); i++){
            sum += (sizes[i] - mx) * (hps[i] - my);
        }
        sum /= sizes.Count();
        return sum;
    }
};
public class Calculator
{
    public Calculator(){
    }
    public void Run(){
        string path = Directory.GetCurrentDirectory() + "\\Actual";
        if(!Directory.Exists(path)){
            Directory.CreateDirectory(path);
        }
        path = Directory.GetCurrentDirectory() + "\\Calc";
        if(!Directory.Exists(path)){
            Directory.CreateDirectory(path);
        }
        string[] waves =  { "炎", "水", "風", "光", "闇" };
        // 出力ファイルのチェック・ない場合は作成
        foreach(string wave in waves){
            path = Directory.GetCurrentDirectory() + "\\Actual\\" + wave + ".txt";
            if(!File.Exists(path)){
                File.Create(path).Close();
            }
            path = Directory.GetCurrentDirectory() + "\\Calc\\" + wave + ".txt";
            if(!File.Exists(path)){
                File.Create(path).Close();
            }
        }
        // ファイルを読み込んで処理
        foreach(string wave in waves){
            Console.WriteLine("open -> " + wave);
            StreamWriter[] sw = new StreamWriter[2];
            path = Directory.GetCurrentDirectory() + "\\Actual\\" + wave + ".txt";
            // Both writers pass false and overwrite, so each run replaces the previous Actual and
            // Calc output for the wave.
            sw[0] = new StreamWriter(path, false, Encoding.GetEncoding("utf-8"));
            path = Directory.GetCurrentDirectory() + "\\Calc\\" + wave + ".txt";
            sw[1] = new StreamWriter(path, false, Encoding.GetEncoding("utf-8"));
            path = Directory.GetCurrentDirectory() + "\\" + wave;
            string[] files = Directory.GetFiles(path);
            foreach(string file in files){
                // Keeps the text before the first dot, so a file named a.b.txt is listed as a.
                string filename = Path.GetFileName(file).Split('.')[0];
                List<long> sizes = new List<long>();
                List<long> hps = new List<long>();
                StreamReader sr = new StreamReader(file, Encoding.GetEncoding("Shift_JIS"));
                long closestSize = 0;
                long hpOfClosestSize = 0;

                while(sr.Peek() > -1){
                    // Each line must hold two space-separated integers, size then hp; anything
                    // else makes long.Parse throw.
                    long[] line = sr.ReadLine().Split(' ').Select(v => long.Parse(v)).ToArray();
                    sizes.Add(line[0]);
                    hps.Add(line[1]);
                    // Starting from 0, a row replaces the pick only when it is strictly nearer
                    // 1750, so on ties the earlier row stays.
                    if(Math.Abs(1750 - closestSize) > Math.Abs(1750 - line[0])){
                        closestSize = line[0];
                        hpOfClosestSize = line[1];
                    }
                }
                sr.Close();
                string str = filename + " " + closestSize.ToString() + " " + hpOfClosestSize.ToString();
                sw[0].WriteLine(str);
                str = filename;
                // An empty file cannot be fitted either. It writes "0 0", as in Actual.
                if(sizes.Count() == 0){
                    str = str + " 0 0";
                }
                else if(sizes.Count() == 1){
                    // One point cannot fix a line, so that point is written as is instead of a
                    // value at 1750.
                    str = str + " " + sizes[0].ToString() + " " + hps[0].ToString();
                }
                else{
                    LeastSquaresMethod lsm = new LeastSquaresMethod();
                    Tuple<double, double> res = lsm.Calc(sizes, hps);
                    // Rounds the estimate up: a line giving 174.2 at size 1750 writes 175.
                    long calcHP = (long)Math.Ceiling(res.Item1 * 1750 + res.Item2);
                    str = str + " 1750 " + calcHP.ToString();
                }
                sw[1].WriteLine(str);

                // Pads with full-width spaces up to 12 characters; names of 12 or more characters
                // get none.
                int numOfSpace = 12 - filename.Length;
                Console.Write(filename);
                for(int i = 0; i < numOfSpace; i++){
                    Console.Write("　");
                }
                Console.WriteLine("-> ok");
            }
            sw[0].Close();
            sw[1].Close();
        }
        return;
    }
}
