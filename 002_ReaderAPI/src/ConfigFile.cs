/*
 * Keeps reader connection settings in ReaderConfigFile.xml, stored in the executing assembly's
 * directory or in a directory set through SetPath. APIPath computes that directory once from the
 * assembly's code base. Each ConfigFile instance writes a default file when none exists, loads it,
 * and then finds, adds, edits or removes Client elements by their Name attribute, saving the whole
 * document after each change. Every Client holds a Port child: its attributes give type, protocol,
 * sub-protocol, port number and optional RS485 settings, and its text is the connection string.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Xml;

namespace ReaderAPI
{
    public class APIPath
    {
        private APIPath() { }

        private static string getPath()
        {
            // CodeBase is a file URI, so GetDirectoryName yields a path that still carries the URI
            // prefix, which is removed below.
            string dirPath = Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().GetName().CodeBase);

            string str = "";
            if (Environment.OSVersion.Platform == PlatformID.WinCE)
            {
                str = dirPath;
            }
            else
            {
                // Strips the 6-character "file:\" prefix; Windows CE paths have none. On Unix the
                // prefix is "file:" before the leading "/", which stays.
                str = dirPath.Substring(Environment.OSVersion.Platform == PlatformID.Unix ? 5 : 6);
            }
            return str;
        }

        /// <summary>
        /// Computed once when APIPath is first used, and shared by every ConfigFile through the
        /// static path.
        /// </summary>
        public readonly static string folderName = getPath();
    }

    public class ConfigFile
    {
        protected static string filename = "ReaderConfigFile.xml";
        /// <summary>
        /// Starts as APIPath.folderName; SetPath replaces it for instances created afterwards.
        /// </summary>
        protected static string path = APIPath.folderName;

        /// <summary>
        /// Each instance holds its own in-memory copy, so two instances do not see each other's
        /// unsaved changes.
        /// </summary>
        protected XmlDocument doc = new XmlDocument();

        protected internal XmlNode root;
        protected string fn = path + @"\" + filename; //存放读写器配置的XML文件名

        /// <summary>
        /// 设置配置文件所在目录
        /// </summary>
        /// <param name="path"></param>
        public static void SetPath(string path)
        {
            // Only affects ConfigFile objects constructed after this call, because each instance
            // fixes fn in its constructor.
            ConfigFile.path = path;
        }

        public ConfigFile()
        {
            fn = path + @"\" + filename; 
            // A missing file is first written with one default Client, so Load below finds a
            // document with a root.
            if (!File.Exists(fn))
            {
                Create();
            }
            // With no resolver, Load does not fetch external DTDs or entities that the file
            // references.
            doc.XmlResolver = null;
            doc.Load(fn);
            // root is the Terminals element that every lookup searches from.
            root = doc.DocumentElement;
        }

        private void Create()
        {
            try
            {
                // Writes Terminals with four attributes and a single Client/Port pair filled from
                // a new ConfigFileItem's defaults.
                XmlTextWriter tw = new XmlTextWriter(fn, System.Text.Encoding.UTF8);
                tw.Formatting = Formatting.Indented; 

                tw.WriteStartDocument(); 
                tw.WriteStartElement("Terminals");
                tw.WriteAttributeString("IsSingleReader", "true"); 
                tw.WriteAttributeString("CurrentReaderName", "Client1"); 
                tw.WriteAttributeString("IsBeep", "False"); 
                tw.WriteAttributeString("Poweradd", "0");

                ConfigFileItem item = new ConfigFileItem();
                //创建第一个客户端
                tw.WriteStartElement("Client");
                tw.WriteAttributeString("Name", item.name);
                tw.WriteAttributeString("Group", item.group);

                tw.WriteStartElement("Port");
                tw.WriteAttributeString("Type", item.type);
                tw.WriteAttributeString("Protocol", item.protocol);
                tw.WriteAttributeString("SubProtocol", item.subprotocol);
                tw.WriteAttributeString("PortNum", item.portnum.ToString());

                tw.WriteString(item.connStr);
                tw.WriteEndElement();

                // WriteEndDocument closes the still-open Client and Terminals elements.
                tw.WriteEndDocument(); 
                tw.Close();
            }
            catch (Exception e)
            {
                // A write failure is logged and reported under code FFF13 instead of being thrown.
                Util.logAndTriggerApiErr(filename, "FFF13", e.Message, LogType.Fatal);
            }
        }

        public void AddReaderItem(ConfigFileItem item)
        {
            if (item == null)
            {
                Util.logAndTriggerApiErr(filename, "FFF14", "", LogType.Debug);
                return;
            }
            // A name that already exists makes this a no-op, reported as FFF15, so names stay
            // unique.
            XmlNode fc = root.SelectSingleNode("//Client[@Name='" + item.name + "']");//用于判断是否已存在该名称的读写器

            if (fc == null)
            {
                // Uses the same Client/Port layout as Create, without IsRs485 or Address;
                // ModifyReaderItem adds those.
                XmlNode elem = doc.CreateElement("Client"); //想建立的节点

                XmlAttribute name = doc.CreateAttribute("Name");  //名字
                XmlAttribute group = doc.CreateAttribute("Group");

                elem.Attributes.Append(name);
                elem.Attributes.Append(group);

                elem.Attributes["Name"].Value = item.name;
                elem.Attributes["Group"].Value = item.group;

                XmlNode portChild = doc.CreateElement("Port"); //子节点
                XmlAttribute type = doc.CreateAttribute("Type"); 
                XmlAttribute protocol = doc.CreateAttribute("Protocol"); 
                XmlAttribute subprotocol = doc.CreateAttribute("SubProtocol");
                XmlAttribute portnum = doc.CreateAttribute("PortNum");

                portChild.Attributes.Append(type); //第一种方法为元素加属性
                portChild.Attributes.Append(protocol);
                portChild.Attributes.Append(subprotocol);
                portChild.Attributes.Append(portnum);

                portChild.Attributes["Type"].Value = item.type;
                portChild.Attributes["Protocol"].Value = item.protocol;
                portChild.Attributes["SubProtocol"].Value = item.subprotocol;
                portChild.Attributes["PortNum"].Value = item.portnum.ToString();

                portChild.InnerText =   item.connStr;

                elem.AppendChild(portChild);//为节点添加子节点

                root.AppendChild(elem);
                // Saved immediately, so each call rewrites the whole file.
                doc.Save(fn);//保存修改后的XML
            }
            else
            {
                Util.logAndTriggerApiErr(filename, "FFF15", "", LogType.Debug);
            }
        }

        public void RemoveReaderItem(string readerName)
        {
            // The name goes through Util.XmlStringReplace before being placed inside the XPath
            // string literal.
            readerName = Util.XmlStringReplace(readerName);
            XmlNode reader = root.SelectSingleNode("//Client[@Name='" + readerName + "']");
            if (reader != null)
            {
                // RemoveChild needs the found Client to be a direct child of Terminals, which is
                // how this class writes them.
                root.RemoveChild(reader);
                doc.Save(fn);
            }
            else
            {
                Util.logAndTriggerApiErr(filename, "FFF16", "", LogType.Debug);
            }
        }

        public ConfigFileItem FindReaderItem(string readerName)
        {
            readerName = Util.XmlStringReplace(readerName);
            ConfigFileItem item = null;
            // Returns null when no Client has this name.
            XmlNode reader = root.SelectSingleNode("//Client[@Name='" + readerName + "']");
            if (reader != null)
            {
                // The Port is taken to be the Client's first child. A missing attribute or an
                // unparsable PortNum is caught and ignored, and the item comes back with only the
                // fields set before the failure.
                try
                {
                    item = new ConfigFileItem();
                    item.name = reader.Attributes["Name"].Value;
                    item.group = reader.Attributes["Group"].Value;
                    item.type = reader.FirstChild.Attributes["Type"].Value;
                    item.protocol = reader.FirstChild.Attributes["Protocol"].Value;
                    item.subprotocol = reader.FirstChild.Attributes["SubProtocol"].Value;
                    item.portnum = int.Parse(reader.FirstChild.Attributes["PortNum"].Value);
                    item.connStr = reader.FirstChild.InnerText;

                    // IsRs485 is optional. When it is present, Address is read as well, and only
                    // the text "true" in any letter case turns RS485 on.
                    if( reader.FirstChild.Attributes["IsRs485"]!=null)
                    {
                        item.isRs485 = reader.FirstChild.Attributes["IsRs485"].Value.ToLower() == "true" ? true : false;
                        item.address = reader.FirstChild.Attributes["Address"].Value;
                    }
                }
                catch (Exception)
                {
                }
            }
            return item;
        }

        public void ModifyReaderItem(string targetReaderName, ConfigFileItem item)
        {
            targetReaderName = Util.XmlStringReplace(targetReaderName);
            XmlNode reader = root.SelectSingleNode("//Client[@Name='" + targetReaderName + "']");
            if (reader != null)
            {
                //读卡器名称发生变化时，要判断是否目前正在使用的读卡器
                if (reader.Attributes["Name"].Value != item.name)
                {
                    if (reader.ParentNode.Attributes["CurrentReaderName"].Value == reader.Attributes["Name"].Value)  //要是现在使用的读卡器
                    {
                        reader.ParentNode.Attributes["CurrentReaderName"].Value = item.name;
                    }
                    reader.Attributes["Name"].Value = item.name;//修改读卡器名称
                }
                reader.Attributes["Group"].Value = item.group;

                reader.FirstChild.Attributes["Type"].Value = item.type.ToString();
                reader.FirstChild.Attributes["Protocol"].Value = item.protocol;
                reader.FirstChild.Attributes["SubProtocol"].Value = item.subprotocol;
                reader.FirstChild.Attributes["PortNum"].Value = item.portnum.ToString();
                reader.FirstChild.InnerText = item.connStr;
                // RS485 on adds or updates both IsRs485 and Address, and RS485 off removes both,
                // so the two attributes always appear together.
                if (item.isRs485)
                {
                    if (reader.FirstChild.Attributes["IsRs485"] == null)
                    {
                        XmlAttribute isRs485 = doc.CreateAttribute("IsRs485");
                        isRs485.Value = "true";
                        reader.FirstChild.Attributes.Append(isRs485);
                    }
                    else
                    {
                        reader.FirstChild.Attributes["IsRs485"].Value = "true";
                    }

                    if (reader.FirstChild.Attributes["Address"] == null)
                    {
                        XmlAttribute address = doc.CreateAttribute("Address");
                        address.Value= item.address;
                        reader.FirstChild.Attributes.Append(address);
                    }
                    else
                    {
                        reader.FirstChild.Attributes["Address"].Value = item.address;
                    }
                }
                else
                {
                     if (reader.FirstChild.Attributes["IsRs485"] != null)
                    {
                         reader.FirstChild.Attributes.Remove(reader.FirstChild.Attributes["IsRs485"]) ;               
                    }
                     if (reader.FirstChild.Attributes["Address"] !=null)
                    {
                        reader.FirstChild.Attributes.Remove(reader.FirstChild.Attributes["Address"]);                           
                    }
                }
                doc.Save(fn); //保存修改后的文件
            }
            else
            {
                // Uses the same code, FFF16, as RemoveReaderItem for an unknown name.
                Util.logAndTriggerApiErr(filename, "FFF16", "", LogType.Debug);
            }
        }
    }
}
