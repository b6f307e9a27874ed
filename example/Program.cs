/*
 * Writes one AppData to config.dat through AppData.SaveToFile and to config.xml through
 * FileTools.Save, then loads each file into a separate AppData and has Print show both so the two
 * forms can be compared. Each file is written and closed before it is read.
 */
using System;
using System.IO;
using DRAVERIX.RALMEVEL.RALMEVEL1000;

// A caller's part: fills a configuration, saves it as a binary and an XML file in the folder
// named on the command line, reads both back and prints what it read.
class Program
{
    static int Main(string[] args)
    {
        // Any other argument count prints the usage line and exits with 2, while a full run
        // returns 0.
        if (args.Length != 1)
        {
            Console.Error.WriteLine("usage: mono Example.exe FOLDER");
            return 2;
        }
        // Creates the folder if it is missing, so that File.Create below has a place to write.
        Directory.CreateDirectory(args[0]);
        string binPath = Path.Combine(args[0], "config.dat");
        string xmlPath = Path.Combine(args[0], "config.xml");

        AppData data = new AppData();
        data.ChannelInfos[0].No = "1";
        data.ChannelInfos[0].RxFreq = "400.12500";
        data.ChannelInfos[0].TxFreq = "400.12500";
        data.ChannelInfos[0].Cts_dcs_decoder = "67.0";
        data.ChannelInfos[0].Cts_dcs_encoder = "67.0";
        data.ChannelInfos[1].No = "2";
        data.ChannelInfos[1].RxFreq = "462.56250";
        data.ChannelInfos[1].TxFreq = "467.56250";
        data.ChannelInfos[1].TxPower = 0;
        data.Sql = 5;
        data.Tot = 2;
        data.VoxLv = 3;
        data.Save = false;

        using (FileStream f = File.Create(binPath))
            data.SaveToFile(f);
        using (FileStream f = File.Create(xmlPath))
            new FileTools().Save(f, data);

        AppData fromBin;
        using (FileStream f = File.OpenRead(binPath))
            fromBin = AppData.CreatObjFromFile(f);
        // Read takes a path and fills an object that already exists, while CreatObjFromFile
        // returns a new one; Read's bool result is printed beside the title.
        AppData fromXml = new AppData();
        bool read = new FileTools().Read(xmlPath, fromXml);

        Print("binary " + binPath, fromBin);
        Print("XML " + xmlPath + " (Read returned " + read + ")", fromXml);
        return 0;
    }

    static void Print(string title, AppData d)
    {
        Console.WriteLine(title + ":");
        // Only channels 0 and 1 are shown, the two that Main fills.
        for (int i = 0; i < 2; i++)
        {
            CHInfoData c = d.ChannelInfos[i];
            Console.WriteLine("  channel {0}: rx {1} {2}, tx {3} {4}, power {5}",
                c.No, c.RxFreq, c.Cts_dcs_decoder, c.TxFreq, c.Cts_dcs_encoder, c.TxPower);
        }
        Console.WriteLine("  Sql {0}, Tot {1}, Voice {2}, VoxLv {3}, VoxDelayTime {4}, Save {5}, Bi {6}",
            d.Sql, d.Tot, d.Voice, d.VoxLv, d.VoxDelayTime, d.Save, d.Bi);
    }
}
