using System;
using System.IO;
using System.IO.Ports;
using System.Media;
using System.Windows.Forms;


using DevComponents.DotNetBar;
using DevComponents.DotNetBar.SuperGrid;


namespace DRAVERIX.RALMEVEL.RALMEVEL1000
{
    /// <summary>
    /// Holds everything that is edited and saved: 99 channel records plus the radio-wide function
    /// settings. It is marked Serializable so that BinaryFormatter can write and read the whole
    /// object graph in one call.
    /// </summary>
    [Serializable]
    public class AppData //当前设置 => 数据编码
    {
        /// <summary>
        /// All 99 slots are filled with default records up front, so callers can index any channel
        /// from 0 to 98 without a null check. SaveChannelInfo and Read both loop to a fixed 99, so
        /// changing the array size means changing those bounds too.
        /// </summary>
        public CHInfoData[] ChannelInfos = new CHInfoData[99] {new CHInfoData(),new CHInfoData(),new CHInfoData(),new CHInfoData(),new CHInfoData(),new CHInfoData(),new CHInfoData(),new CHInfoData(),new CHInfoData(),new CHInfoData(),new CHInfoData(),new CHInfoData(),new CHInfoData(),new CHInfoData(),
                                                               new CHInfoData(),new CHInfoData(),new CHInfoData(),new CHInfoData(),new CHInfoData(),new CHInfoData(),new CHInfoData(),new CHInfoData(),new CHInfoData(),new CHInfoData(),new CHInfoData(),new CHInfoData(),new CHInfoData(),new CHInfoData(),
                                                               new CHInfoData(),new CHInfoData(),new CHInfoData(),new CHInfoData(),new CHInfoData(),new CHInfoData(),new CHInfoData(),new CHInfoData(),new CHInfoData(),new CHInfoData(),new CHInfoData(),new CHInfoData(),new CHInfoData(),new CHInfoData(),
                                                               new CHInfoData(),new CHInfoData(),new CHInfoData(),new CHInfoData(),new CHInfoData(),new CHInfoData(),new CHInfoData(),new CHInfoData(),new CHInfoData(),new CHInfoData(),new CHInfoData(),new CHInfoData(),new CHInfoData(),new CHInfoData(),
                                                               new CHInfoData(),new CHInfoData(),new CHInfoData(),new CHInfoData(),new CHInfoData(),new CHInfoData(),new CHInfoData(),new CHInfoData(),new CHInfoData(),new CHInfoData(),new CHInfoData(),new CHInfoData(),new CHInfoData(),new CHInfoData(),
                                                               new CHInfoData(),new CHInfoData(),new CHInfoData(),new CHInfoData(),new CHInfoData(),new CHInfoData(),new CHInfoData(),new CHInfoData(),new CHInfoData(),new CHInfoData(),new CHInfoData(),new CHInfoData(),new CHInfoData(),new CHInfoData(),
                                                               new CHInfoData(),new CHInfoData(),new CHInfoData(),new CHInfoData(),new CHInfoData(),new CHInfoData(),new CHInfoData(),new CHInfoData(),new CHInfoData(),new CHInfoData(),new CHInfoData(),new CHInfoData(),new CHInfoData(),new CHInfoData(),
                                                               new CHInfoData()};
        /// <summary>
        /// These initial values are what a new AppData carries. Read starts from a fresh AppData,
        /// so these are also the values that result when an XML file lacks the matching element.
        /// </summary>
        private int sql = 3;
        private int tot = 6;
        private int voice = 1;
        /// <summary>
        /// This field travels with SaveToFile and CreatObjFromFile. FileTools neither writes it to
        /// XML nor copies it back in Read, so a round trip through XML leaves the target's existing
        /// value in place.
        /// </summary>
        private int keyLeftFun = 0;
        private int voxLv = 0;
        private int voxDelayTime = 0;
        private bool save = true;
        private bool bi = true;
        public int Sql { get { return sql; } set { sql = value; } }
        public int Tot { get { return tot; } set { tot = value; } }
        public int Voice { get { return voice; } set { voice = value; } }
        public int VoxLv { get { return voxLv; } set { voxLv = value; } }
        public int VoxDelayTime { get { return voxDelayTime; } set { voxDelayTime = value; } }
        public bool Save { get { return save; } set { save = value; } }
        public bool Bi { get { return bi; } set { bi = value; } }
        public int KeyLeftFun { get { return keyLeftFun; } set { keyLeftFun = value; } }
        /// <summary>
        /// Writes the whole object, private fields and all 99 channels included, at the stream's
        /// current position. The stream is left open for the caller to close.
        /// </summary>
        public void SaveToFile(Stream s)
        {
            System.Runtime.Serialization.Formatters.Binary.BinaryFormatter b = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
            b.Serialize(s, this);
        }
        /// <summary>
        /// The binder limits which type names the stream may name. A stream that refers to any type
        /// other than the three accepted ones stops with a SerializationException before that
        /// object is built.
        /// </summary>
        public static AppData CreatObjFromFile(Stream s)
        {
            System.Runtime.Serialization.Formatters.Binary.BinaryFormatter b = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
            b.Binder = new AppDataBinder();
            return (AppData)b.Deserialize(s);
        }

        /// <summary>
        /// Resolution looks only at the full type name and ignores assemblyName. Data saved by a
        /// differently named or versioned assembly still binds, as long as the namespace and class
        /// names match.
        /// </summary>
        private sealed class AppDataBinder : System.Runtime.Serialization.SerializationBinder
        {
            public override Type BindToType(string assemblyName, string typeName)
            {
                if (typeName == typeof(AppData).FullName)
                    return typeof(AppData);
                if (typeName == typeof(CHInfoData).FullName)
                    return typeof(CHInfoData);
                if (typeName == typeof(CHInfoData[]).FullName)
                    return typeof(CHInfoData[]);
                throw new System.Runtime.Serialization.SerializationException("Unexpected type: " + typeName);
            }
        }
    }
    /// <summary>
    /// One channel record. Frequencies and the channel number are kept as text and written to XML
    /// exactly as stored, while the switches are plain integers.
    /// </summary>
    [Serializable]
    public class CHInfoData
    {
        private string no = "";
        private string rxFreq = "";
        private string txFreq = "";
        /// <summary>
        /// Both tone fields start as "OFF" rather than empty, so an unconfigured channel still
        /// exports a readable tone value.
        /// </summary>
        private string cts_dcs_decoder = "OFF";
        private string cts_dcs_encoder = "OFF";
        /// <summary>
        /// Like KeyLeftFun, this index has no XML attribute, so Read does not change it on the
        /// target channel.
        /// </summary>
        private int indexCtsDcs = 0;
        private int txPower = 1;
        private int bandWide = 0;
        private int scanAdd = 1;
        private int busyLock = 1;
        private int scram = 1;
        private int compand = 1;
        private int signaling = 1;
        public string No { get { return no; } set { no = value; } }
        public string RxFreq { get { return rxFreq; } set { rxFreq = value; } }
        public string TxFreq { get { return txFreq; } set { txFreq = value; } }
        public string Cts_dcs_decoder { get { return cts_dcs_decoder; } set { cts_dcs_decoder = value; } }
        public string Cts_dcs_encoder { get { return cts_dcs_encoder; } set { cts_dcs_encoder = value; } }
        public int TxPower { get { return txPower; } set { txPower = value; } }
        public int BandWide { get { return bandWide; } set { bandWide = value; } }
        public int ScanAdd { get { return scanAdd; } set { scanAdd = value; } }
        public int BusyLock { get { return busyLock; } set { busyLock = value; } }
        public int Scram { get { return scram; } set { scram = value; } }
        public int Compand { get { return compand; } set { compand = value; } }
        public int Signaling { get { return signaling; } set { signaling = value; } }
        public int IndexCtsDcs { get { return indexCtsDcs; } set { indexCtsDcs = value; } }

    }


    /// <summary>
    /// Exports an AppData to XML and imports it back. Save builds element and attribute names from
    /// the arrays below, while Read matches element names as literals and takes attributes by
    /// position, so the two must stay in step.
    /// </summary>
    public class FileTools
    {
        /// <summary>
        /// Used both as the root element name on save and as the marker Read requires before it
        /// accepts a file.
        /// </summary>
        private const string theNameOfCompany = "RALMEVEL";
        /// <summary>
        /// Index 0 is the element name for one channel, and indexes 1 to 12 are its attribute names
        /// in write order. Read fetches attribute k from NodeOfChannel[k+1]. For example,
        /// GetAttribute(3) is the attribute written under NodeOfChannel[4], the transmit frequency.
        /// Reordering this array therefore breaks Read.
        /// </summary>
        private string[] NodeOfChannel = new string[] { "信道数据", "信道号", "接收频率", "哑音解码", "发射频率", "哑音编码", "发射功率", "信道带宽", "扫描添加", "繁忙锁定", "扰频", "压扩", "信令" };
        /// <summary>
        /// Each row supplies the attribute names for one settings element: row 0 for 区域1, row 1 for
        /// VOX and row 2 for 区域2. As with the channel array, Read depends on the order within each
        /// row.
        /// </summary>
        private string[][] NodeOfFunction = new string[][]{
                                                                new string[]{"静噪等级","发射超时","语音"},
                                                                new string[]{"VOX等级","声控延迟时间"},
                                                                new string[]{"省电功能","提示音"}
                                                          };
        /// <summary>
        /// Indentation with one attribute per line makes the file diffable by hand. The root
        /// element is never explicitly ended; XmlWriter.Close ends any open elements. With default
        /// settings, CloseOutput is false, so the caller's stream stays open.
        /// </summary>
        public void Save(Stream stream,AppData dat)
        {
            System.Xml.XmlWriterSettings settings = new System.Xml.XmlWriterSettings();
            settings.Indent = true;
            settings.NewLineOnAttributes = true;
            System.Xml.XmlWriter xWri = System.Xml.XmlWriter.Create(stream, settings);
            xWri.WriteStartDocument();
            xWri.WriteStartElement(theNameOfCompany);

            // Channels are written before settings. Read matches elements by name rather than
            // position, so this order only affects the file's layout.
            SaveChannelInfo(xWri,dat);
            SaveFunCfgData(xWri, dat);
            xWri.Close();
        }
        private void SaveChannelInfo(System.Xml.XmlWriter xWri, AppData dat)
        {
            
            xWri.WriteStartElement("信道");
            // Every slot is written, including channels that were never set, so a saved file
            // always holds exactly 99 channel elements.
            for (int i = 0; i < 99; i++)
            {
                // These elements carry only attributes and no content, so the writer emits them
                // self-closed. That gives Read exactly one node per channel.
                xWri.WriteStartElement(NodeOfChannel[0]);
                xWri.WriteAttributeString(NodeOfChannel[1], dat.ChannelInfos[i].No);
                xWri.WriteAttributeString(NodeOfChannel[2], dat.ChannelInfos[i].RxFreq);
                xWri.WriteAttributeString(NodeOfChannel[3], dat.ChannelInfos[i].Cts_dcs_decoder);
                xWri.WriteAttributeString(NodeOfChannel[4], dat.ChannelInfos[i].TxFreq);
                xWri.WriteAttributeString(NodeOfChannel[5], dat.ChannelInfos[i].Cts_dcs_encoder);
                xWri.WriteAttributeString(NodeOfChannel[6], dat.ChannelInfos[i].TxPower.ToString());
                xWri.WriteAttributeString(NodeOfChannel[7], dat.ChannelInfos[i].BandWide.ToString());
                xWri.WriteAttributeString(NodeOfChannel[8], dat.ChannelInfos[i].ScanAdd.ToString());
                xWri.WriteAttributeString(NodeOfChannel[9], dat.ChannelInfos[i].BusyLock.ToString());
                xWri.WriteAttributeString(NodeOfChannel[10], dat.ChannelInfos[i].Scram.ToString());
                xWri.WriteAttributeString(NodeOfChannel[11], dat.ChannelInfos[i].Compand.ToString());
                xWri.WriteAttributeString(NodeOfChannel[12], dat.ChannelInfos[i].Signaling.ToString());
                xWri.WriteEndElement();
            }
            xWri.WriteEndElement();
        }
        private void SaveFunCfgData(System.Xml.XmlWriter xWri, AppData dat)
        {
            xWri.WriteStartElement("功能设置");

            xWri.WriteStartElement("区域1");
            xWri.WriteAttributeString(NodeOfFunction[0][0], dat.Sql.ToString());
            xWri.WriteAttributeString(NodeOfFunction[0][1], dat.Tot.ToString());
            xWri.WriteAttributeString(NodeOfFunction[0][2], dat.Voice.ToString());
            xWri.WriteEndElement();

            xWri.WriteStartElement("VOX");
            xWri.WriteAttributeString(NodeOfFunction[1][0], dat.VoxLv.ToString());
            xWri.WriteAttributeString(NodeOfFunction[1][1], dat.VoxDelayTime.ToString());
            xWri.WriteEndElement();

            xWri.WriteStartElement("区域2");
            // bool.ToString yields "True" or "False", and bool.Parse in Read accepts both.
            xWri.WriteAttributeString(NodeOfFunction[2][0], dat.Save.ToString());
            xWri.WriteAttributeString(NodeOfFunction[2][1], dat.Bi.ToString());
            xWri.WriteEndElement();

            xWri.WriteEndElement();
        }
        /// <summary>
        /// Parses into a scratch AppData and copies into dat only after the whole file has been
        /// read with the root element seen. If no root element is found, it returns false and dat
        /// is left untouched. Parse errors such as a non-numeric power value or malformed XML throw
        /// out of the loop before any copy, which also leaves dat unchanged.
        /// </summary>
        public bool Read(string path,AppData dat)
        {
            AppData dat1 = new AppData();
            int count = 0;
            bool rootFound = false;
            using System.Xml.XmlReader xRead = System.Xml.XmlReader.Create(path);
            while (xRead.Read()) 
            {
                // Every node is tested by name, including whitespace and end tags. The root's
                // closing tag also matches theNameOfCompany, which only sets rootFound again. The
                // wrapper elements 信道 and 功能设置 fall through with no action.
                switch (xRead.Name)
                {
                    case theNameOfCompany: rootFound = true; break;
                    case "信道数据":
                    {
                        // Attributes are taken by position, not name, so a file whose channel
                        // attributes are reordered loads the wrong fields. count advances once per
                        // channel element. Fewer than 99 elements leave the remaining channels at
                        // defaults, while a 100th element runs past the array and throws
                        // IndexOutOfRangeException.
                        dat1.ChannelInfos[count].No = xRead.GetAttribute(0);
                        dat1.ChannelInfos[count].RxFreq = xRead.GetAttribute(1);
                        dat1.ChannelInfos[count].Cts_dcs_decoder = xRead.GetAttribute(2);
                        dat1.ChannelInfos[count].TxFreq = xRead.GetAttribute(3);
                        dat1.ChannelInfos[count].Cts_dcs_encoder = xRead.GetAttribute(4);
                        dat1.ChannelInfos[count].TxPower = int.Parse(xRead.GetAttribute(5));
                        dat1.ChannelInfos[count].BandWide = int.Parse(xRead.GetAttribute(6));
                        dat1.ChannelInfos[count].ScanAdd = int.Parse(xRead.GetAttribute(7));
                        dat1.ChannelInfos[count].BusyLock = int.Parse(xRead.GetAttribute(8));
                        dat1.ChannelInfos[count].Scram = int.Parse(xRead.GetAttribute(9));
                        dat1.ChannelInfos[count].Compand = int.Parse(xRead.GetAttribute(10));
                        dat1.ChannelInfos[count].Signaling = int.Parse(xRead.GetAttribute(11));
                        count++;
                        break;
                    }
                    // If a settings element appears more than once, the last occurrence wins
                    // because each one overwrites the scratch values.
                    case "区域1":
                    {
                        dat1.Sql = int.Parse(xRead.GetAttribute(0));
                        dat1.Tot = int.Parse(xRead.GetAttribute(1));
                        dat1.Voice = int.Parse(xRead.GetAttribute(2));
                        break;
                    }
                    case "VOX":
                    {
                        dat1.VoxLv = int.Parse(xRead.GetAttribute(0));
                        dat1.VoxDelayTime = int.Parse(xRead.GetAttribute(1));
                        break;
                    }
                    case "区域2":
                    {
                        dat1.Save = bool.Parse(xRead.GetAttribute(0));
                        dat1.Bi = bool.Parse(xRead.GetAttribute(1));
                        break;
                    }
                }

            }
            xRead.Close();
            if (rootFound)
            {
                // The code copies field by field into dat's existing CHInfoData objects instead of
                // replacing the array. Any code holding references to those channel objects
                // therefore sees the loaded values.
                for (int i = 0; i < 99; i++)
                {
                    dat.ChannelInfos[i].No = dat1.ChannelInfos[i].No;
                    dat.ChannelInfos[i].RxFreq = dat1.ChannelInfos[i].RxFreq;
                    dat.ChannelInfos[i].Cts_dcs_decoder = dat1.ChannelInfos[i].Cts_dcs_decoder;
                    dat.ChannelInfos[i].TxFreq = dat1.ChannelInfos[i].TxFreq;
                    dat.ChannelInfos[i].Cts_dcs_encoder = dat1.ChannelInfos[i].Cts_dcs_encoder;
                    dat.ChannelInfos[i].TxPower = dat1.ChannelInfos[i].TxPower;
                    dat.ChannelInfos[i].BandWide = dat1.ChannelInfos[i].BandWide;
                    dat.ChannelInfos[i].ScanAdd = dat1.ChannelInfos[i].ScanAdd;
                    dat.ChannelInfos[i].BusyLock = dat1.ChannelInfos[i].BusyLock;
                    dat.ChannelInfos[i].Scram = dat1.ChannelInfos[i].Scram;
                    dat.ChannelInfos[i].Compand = dat1.ChannelInfos[i].Compand;
                    dat.ChannelInfos[i].Signaling = dat1.ChannelInfos[i].Signaling;
                }
                // Only these seven settings are transferred; KeyLeftFun and each channel's
                // IndexCtsDcs keep whatever dat held before.
                dat.Sql = dat1.Sql;
                dat.Tot = dat1.Tot;
                dat.Voice = dat1.Voice;
                dat.VoxLv = dat1.VoxLv;
                dat.VoxDelayTime = dat1.VoxDelayTime;
                dat.Save = dat1.Save;
                dat.Bi = dat1.Bi;
                return true;
            }
            else
                return false;
            
        }
    }
}
