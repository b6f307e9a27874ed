/*
 * xUnit tests that round-trip a sample configuration through the binary and XML forms and check
 * how loading reacts to a foreign type, a renamed root and a non-numeric value. Each comparison
 * turns the configurations into one string with Dump. The XML tests write to temp files and delete
 * them at the end.
 */
using System;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using DRAVERIX.RALMEVEL.RALMEVEL1000;
using Xunit;

public class JobTests
{
    [Serializable]
    public class OtherType { public int Value = 1; }

    /// <summary>
    /// Fills channels 0, 50 and 98 with values that differ per index; for i = 50, RxFreq is
    /// "450.12500", IndexCtsDcs is 57 and Signaling is 2.
    /// </summary>
    static AppData Sample()
    {
        AppData d = new AppData();
        foreach (int i in new[] { 0, 50, 98 })
        {
            CHInfoData c = d.ChannelInfos[i];
            c.No = (i + 1).ToString();
            c.RxFreq = "4" + i + ".12500";
            c.TxFreq = "4" + i + ".52500";
            c.Cts_dcs_decoder = "D023N";
            c.Cts_dcs_encoder = "67.0";
            c.IndexCtsDcs = i + 7;
            c.TxPower = 0; c.BandWide = 1; c.ScanAdd = 0; c.BusyLock = 0;
            c.Scram = 0; c.Compand = 0; c.Signaling = i % 4;
        }
        d.Sql = 8; d.Tot = 1; d.Voice = 0; d.VoxLv = 4; d.VoxDelayTime = 2;
        d.Save = false; d.Bi = false; d.KeyLeftFun = 3;
        return d;
    }

    // The values the XML form holds; the binary form adds IndexCtsDcs and KeyLeftFun.
    static string Dump(AppData d, bool binary)
    {
        // Passing false writes 0 for IndexCtsDcs and KeyLeftFun on both sides, so XML comparisons
        // ignore those two values.
        return string.Join("\n", d.ChannelInfos.Select(c => string.Join(",", c.No, c.RxFreq, c.Cts_dcs_decoder, c.TxFreq,
                   c.Cts_dcs_encoder, c.TxPower, c.BandWide, c.ScanAdd, c.BusyLock, c.Scram, c.Compand, c.Signaling,
                   binary ? c.IndexCtsDcs : 0)))
            + string.Join(",", "\n", d.Sql, d.Tot, d.Voice, d.VoxLv, d.VoxDelayTime, d.Save, d.Bi, binary ? d.KeyLeftFun : 0);
    }

    static string SavedXml(AppData d)
    {
        string path = Path.GetTempFileName();
        using (FileStream f = File.Create(path))
            new FileTools().Save(f, d);
        return path;
    }

    [Fact]
    public void BinaryFile_GivesBackAnEqualConfiguration()
    {
        MemoryStream s = new MemoryStream();
        Sample().SaveToFile(s);
        s.Position = 0;
        Assert.Equal(Dump(Sample(), true), Dump(AppData.CreatObjFromFile(s), true));
    }

    [Fact]
    public void BinaryFile_OfAnotherType_IsRefusedByTheBinder()
    {
        MemoryStream s = new MemoryStream();
        // Serializes a type other than AppData; the test expects CreatObjFromFile to throw
        // SerializationException instead of returning an object.
        new BinaryFormatter().Serialize(s, new OtherType());
        s.Position = 0;
        Assert.Throws<SerializationException>(() => AppData.CreatObjFromFile(s));
    }

    [Fact]
    public void Xml_SaveKeepsTheStreamOpen_AndReadLoadsEveryValue()
    {
        string path = Path.GetTempFileName();
        using (FileStream f = File.Create(path))
        {
            new FileTools().Save(f, Sample());
            // Checks that Save has not closed the stream it was given.
            Assert.True(f.CanWrite);
        }
        AppData read = new AppData();
        Assert.True(new FileTools().Read(path, read));
        Assert.Equal(Dump(Sample(), false), Dump(read, false));
        File.Delete(path);
    }

    [Fact]
    public void Xml_WithoutTheRoot_ReturnsFalse_AndLeavesTheTargetUntouched()
    {
        string path = SavedXml(new AppData());
        File.WriteAllText(path, File.ReadAllText(path).Replace("RALMEVEL>", "OTHER>"));
        // The target starts as Sample and not as a default AppData, so any value copied from the
        // default file would change its Dump.
        AppData target = Sample();
        Assert.False(new FileTools().Read(path, target));
        Assert.Equal(Dump(Sample(), true), Dump(target, true));
        File.Delete(path);
    }

    [Fact]
    public void Xml_WithANonNumericValue_ThrowsFormatException_AndLeavesTheTargetUntouched()
    {
        // The bad value sits in VOX, after all 99 channels were parsed.
        string path = SavedXml(new AppData());
        File.WriteAllText(path, File.ReadAllText(path).Replace("声控延迟时间=\"0\"", "声控延迟时间=\"x\""));
        AppData target = Sample();
        Assert.Throws<FormatException>(() => new FileTools().Read(path, target));
        // The full dump, including IndexCtsDcs and KeyLeftFun, must still match Sample, so the
        // parse failure left no field of the target written.
        Assert.Equal(Dump(Sample(), true), Dump(target, true));
        // Read has released the file: nothing else holds it open.
        File.Open(path, FileMode.Open, FileAccess.ReadWrite, FileShare.None).Close();
        File.Delete(path);
    }
}
