/*
 * Splits each wave's CSV, read from the current directory as <wave>.csv, into one text file per
 * value in its first column, inside a folder named after the wave. Each data row adds one or two
 * "size hp" lines to that file, which is the input Calculator later reads. Files are opened for
 * append, so rows sharing a first column gather in one file and a rerun adds to what is already
 * there.
 */
using System.IO;
using System.Text;
using System;
public class Converter
{
    public Converter(){
    }
    public void Run(){
        string[] waves = { "炎", "水", "風", "光", "闇" };
        foreach(var wave in waves){
            string path = Directory.GetCurrentDirectory() + "\\" + wave;
            if(!Directory.Exists(path)){
                Directory.CreateDirectory(path);
            }
        }
        foreach(var wave in waves){
            // 出力ファイルのパスデータ
            string outputDirectoryPath = Directory.GetCurrentDirectory() + "\\" + wave + "\\";
            // 読込ファイルのパスデータ
            string inputFilePath = Directory.GetCurrentDirectory() + "\\" + wave + ".csv";
            Console.WriteLine("now_open_csv : " + wave + ".csv");
            // 読込ファイルを開く
            StreamReader sr = new StreamReader(inputFilePath, Encoding.GetEncoding("Shift_JIS"));
            // 先頭行を読みこんで捨てる
            sr.ReadLine();

            while(sr.Peek() >= 0){
                string[] columns = sr.ReadLine().Split(',');
                string str = "";
                string filename = columns[0];
                // 出力先が存在しなければ作成
                string outputFilePath = outputDirectoryPath + filename + ".txt";
                if(!File.Exists(outputFilePath)){
                    File.Create(outputFilePath).Close();
                }
                // 出力準備
                // Shift_JIS output matches the encoding the calculator reads with.
                StreamWriter sw = new StreamWriter(outputFilePath, true, Encoding.GetEncoding("Shift_JIS"));
                // 値計算
                string size = columns[9];
                string hp = columns[10];
                str = size + " " + hp;

                sw.WriteLine(str);
                // Columns 12 and 13 hold an optional second pair; an empty column 12 means the row
                // has only the pair from columns 9 and 10.
                if(columns[12] != ""){
                    size = columns[12];
                    hp = columns[13];
                    str = size + " " + hp;
                    sw.WriteLine(str);
                }
                sw.Close();
            }
            sr.Close();
        }
        return;
    }
}
