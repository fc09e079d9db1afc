/*
 * Reads and writes the demo's XML settings through the root element, document and file name
 * inherited from ConfigFile. Four root attributes back the simple properties; each setter stores
 * its value in the attribute and saves the whole file at once, so every change is persisted
 * immediately. Per-reader scan settings live in a ScanParamer element under the Client element
 * whose Name attribute matches the reader name. GetReadNames lists those Client names, which
 * Common uses to build its reader and gate objects.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using ReaderAPI;

namespace RFIDDemo
{
    public class DemoConfigFile : ConfigFile
    {
        /// <summary>
        /// Backing fields start as false and null, and keep these values for any attribute the
        /// constructor fails to read.
        /// </summary>
        bool isSingleReader;
        string readerName;
        bool isBeep;
        string poweradd;
        public DemoConfigFile()
            : base()
        {
            // Attributes are read in order and the first missing one throws into the empty catch,
            // so every later field also keeps its default. For example, with no Poweradd
            // attribute, isBeep stays false even when IsBeep is present.
            try
            {
                // The comparison ignores case, so True, TRUE and true all give true; any other
                // text gives false.
                this.isSingleReader = (root.Attributes["IsSingleReader"].Value.ToLower() == "true") ? true : false;
                this.readerName = root.Attributes["CurrentReaderName"].Value;
                this.poweradd=root.Attributes["Poweradd"].Value;
                this.isBeep = (root.Attributes["IsBeep"].Value.ToLower() == "true") ? true : false;
            }
            catch (Exception)
            { 
            }
        }

        /// <summary>
        /// 获取或设置单读写器模式
        /// </summary>
        public bool IsSingleReader
        {
            get { return isSingleReader; }
            set
            {
                isSingleReader = value;
                // The attribute must already exist on the root; bool.ToString writes True or
                // False, which the constructor's lower-casing reads back correctly.
                root.Attributes["IsSingleReader"].Value = value.ToString();
                // Every set rewrites the whole file, so changing several properties writes it
                // several times.
                doc.Save(fn);
            }
        }

        /// <summary>
        /// 获取或设置当前读写器名称
        /// </summary>
        public string CurrentReaderName
        {
            get { return readerName; }
            set
            {
                readerName = value;
                // Same pattern: the root attribute must exist, and the file is saved at once.
                root.Attributes["CurrentReaderName"].Value = value;
                doc.Save(fn);
            }
        }
        /// <summary>
        /// 获取或设置是否蜂鸣
        /// </summary>
        public bool IsBeep
        {
            get { return isBeep; }
            set
            {
                isBeep = value;
                root.Attributes["IsBeep"].Value = value.ToString();
                doc.Save(fn);
            }
        }

        /// <summary>
        /// 增加负载
        /// </summary>
        public string Poweradd
        {
            get { return poweradd; }
            set
            {
                poweradd = value;
                // ToString on a string returns the same string; a null value throws here, before
                // the attribute or file changes.
                root.Attributes["Poweradd"].Value = value.ToString();
                doc.Save(fn);
            }
        }


        /// <summary>
        /// 设置参数列表
        /// </summary>
        /// <param name="readerName">读写器名字</param>
        /// <param name="scanParamNode">扫描参数</param>
        public void SetScanParameterNode(string readerName, ScanParameterNode scanParamNode)
        {
            // readerName goes between single quotes in the XPath, so it must not contain a single
            // quote; the leading // searches the whole document.
            XmlNode nodeReader = root.SelectSingleNode("//Client[@Name='" + readerName + "']");
            //如果没有查到设置节点，则抛出异常
            if (nodeReader == null)
                throw new Exception("Node does not exist");

            //如果已经存在SenParamer则修改
            XmlNode nodeScanParameter = nodeReader.SelectSingleNode("ScanParamer");
            //如果不存在则添加
            if (nodeScanParameter == null)
            {
                // This is the first save for this reader, so all seven child elements are created.
                // Each optional parameter gets an Enable attribute that is true exactly when its
                // text is non-empty.
                nodeScanParameter = doc.CreateElement("ScanParamer");

                XmlNode nodeAntenna = doc.CreateElement("Antenna");
                nodeAntenna.InnerText = scanParamNode.Antenna;
                nodeScanParameter.AppendChild(nodeAntenna);

                XmlNode nodeIsloop = doc.CreateElement("IsLoop"); ;
                nodeIsloop.InnerText = scanParamNode.IsLoop;
                nodeScanParameter.AppendChild(nodeIsloop);

                XmlNode nodeQ = doc.CreateElement("Q");
                nodeQ.InnerText = scanParamNode.Q;
                nodeScanParameter.AppendChild(nodeQ);

                XmlNode nodeTidParam = doc.CreateElement("TidParam");
                nodeTidParam.InnerText = scanParamNode.TidParam;
                XmlAttribute xaTidEnable = doc.CreateAttribute("Enable");
                xaTidEnable.Value = String.IsNullOrEmpty(scanParamNode.TidParam) ? "false" : "true";
                nodeTidParam.Attributes.Append(xaTidEnable);
                nodeScanParameter.AppendChild(nodeTidParam);

                XmlNode nodeUserData = doc.CreateElement("UserDataParam");
                nodeUserData.InnerText = scanParamNode.UserDataParam;
                XmlAttribute xaUserEnable = doc.CreateAttribute("Enable");
                xaUserEnable.Value = String.IsNullOrEmpty(scanParamNode.UserDataParam) ? "false" : "true";
                nodeUserData.Attributes.Append(xaUserEnable);
                nodeScanParameter.AppendChild(nodeUserData);

                XmlNode nodeReserveData = doc.CreateElement("ReserveDataParam");
                nodeReserveData.InnerText = scanParamNode.ReserveDataParam;
                XmlAttribute xaReserveEnable = doc.CreateAttribute("Enable");
                xaReserveEnable.Value = String.IsNullOrEmpty(scanParamNode.ReserveDataParam) ? "false" : "true";
                nodeReserveData.Attributes.Append(xaReserveEnable);
                nodeScanParameter.AppendChild(nodeReserveData);

                XmlNode nodeSelectParam = doc.CreateElement("SelectParam");
                nodeSelectParam.InnerText = scanParamNode.SelectParam;
                XmlAttribute xaSelectEnable = doc.CreateAttribute("Enable");
                xaSelectEnable.Value = String.IsNullOrEmpty(scanParamNode.SelectParam) ? "false" : "true";
                nodeSelectParam.Attributes.Append(xaSelectEnable);
                nodeScanParameter.AppendChild(nodeSelectParam);

                nodeReader.AppendChild(nodeScanParameter);
            }
            else
            {
                // For an existing element, each child and its Enable attribute must already be
                // present, since every lookup is dereferenced directly.
                nodeScanParameter.SelectSingleNode("Antenna").InnerText = scanParamNode.Antenna;
                nodeScanParameter.SelectSingleNode("IsLoop").InnerText = scanParamNode.IsLoop;
                nodeScanParameter.SelectSingleNode("Q").InnerText = scanParamNode.Q;

                //如果Param为空，则不使用该参数
                if (String.IsNullOrEmpty(scanParamNode.TidParam))
                    nodeScanParameter.SelectSingleNode("TidParam").Attributes["Enable"].Value = "false";
                else
                { 
                    //如果Param不为空，则使用该参数
                    nodeScanParameter.SelectSingleNode("TidParam").Attributes["Enable"].Value = "true";
                    // Text is replaced only for a non-empty value. An empty value just disables
                    // the entry and leaves the old text in the file: saving an empty TidParam
                    // keeps the previous text, but GetScanParameterNode then returns an empty
                    // string for it.
                    nodeScanParameter.SelectSingleNode("TidParam").InnerText = scanParamNode.TidParam;
                }
                //如果UserParam为空，则禁用
                if (String.IsNullOrEmpty(scanParamNode.UserDataParam))
                    nodeScanParameter.SelectSingleNode("UserDataParam").Attributes["Enable"].Value = "false";
                else
                { 
                    //如果Param不为空，则使用该参数
                    nodeScanParameter.SelectSingleNode("UserDataParam").Attributes["Enable"].Value = "true";
                    nodeScanParameter.SelectSingleNode("UserDataParam").InnerText = scanParamNode.UserDataParam;
                }
                //如果ReserveDataParam为空，则禁用
                if (String.IsNullOrEmpty(scanParamNode.ReserveDataParam))
                    nodeScanParameter.SelectSingleNode("ReserveDataParam").Attributes["Enable"].Value = "false";
                else
                { 
                    //如果Param不为空，则使用该参数
                    nodeScanParameter.SelectSingleNode("ReserveDataParam").Attributes["Enable"].Value = "true";
                    nodeScanParameter.SelectSingleNode("ReserveDataParam").InnerText = scanParamNode.ReserveDataParam;
                }
                //如果SelectParam为空，则禁用
                if (String.IsNullOrEmpty(scanParamNode.SelectParam))
                    nodeScanParameter.SelectSingleNode("SelectParam").Attributes["Enable"].Value = "false";
                else
                { 
                    //如果Param不为空，则使用该参数
                    nodeScanParameter.SelectSingleNode("SelectParam").Attributes["Enable"].Value = "true";
                    nodeScanParameter.SelectSingleNode("SelectParam").InnerText = scanParamNode.SelectParam;
                }
            }
            // Both branches fall through to one save, so the file holds either the newly added
            // element or the updated one.
            doc.Save(fn);
        }

        /// <summary>
        /// 获取其参数列表
        /// </summary>
        /// <param name="readerName">读写器名字</param>
        /// <returns></returns>
        public ScanParameterNode GetScanParameterNode(string readerName)
        {
            // Returns null when the reader has no ScanParamer element, so callers must check
            // before use.
            ScanParameterNode scssPara = null;
            XmlNode nodeScanParameter = root.SelectSingleNode("//Client[@Name='" + readerName + "']//ScanParamer");
            if (nodeScanParameter != null)
            {
                try
                {
                    // A missing child or Enable attribute throws into the empty catch and leaves a
                    // partly filled object. Fields are set in the order below, so if SelectParam
                    // is missing, Antenna, IsLoop and Q stay unset.
                    scssPara = new ScanParameterNode();

                    // A disabled parameter reads as an empty string whatever text is stored,
                    // matching how SetScanParameterNode treats an empty value as disabled.
                    scssPara.TidParam = nodeScanParameter.SelectSingleNode("TidParam").Attributes["Enable"].Value.ToLower() == "true" ? nodeScanParameter.SelectSingleNode("TidParam").InnerText : "";
                    scssPara.UserDataParam = nodeScanParameter.SelectSingleNode("UserDataParam").Attributes["Enable"].Value.ToLower() == "true" ? nodeScanParameter.SelectSingleNode("UserDataParam").InnerText : "";
                    scssPara.ReserveDataParam = nodeScanParameter.SelectSingleNode("ReserveDataParam").Attributes["Enable"].Value.ToLower() == "true" ? nodeScanParameter.SelectSingleNode("ReserveDataParam").InnerText : "";
                    scssPara.SelectParam = nodeScanParameter.SelectSingleNode("SelectParam").Attributes["Enable"].Value.ToLower() == "true" ? nodeScanParameter.SelectSingleNode("SelectParam").InnerText : "";
                    scssPara.Antenna = nodeScanParameter.SelectSingleNode("Antenna").InnerText;
                    scssPara.IsLoop = nodeScanParameter.SelectSingleNode("IsLoop").InnerText;
                    scssPara.Q = nodeScanParameter.SelectSingleNode("Q").InnerText;
                }
                catch (Exception)
                {
                }
            }
            return scssPara;
        }

        /// <summary>
        /// 设置打开的天线
        /// </summary>
        /// <param name="readerName"></param>
        /// <param name="ant"></param>
        public void SetAntennaNode(string readerName, string ant)
        {
            //查找指定的XmlNode
            XmlNode nodeReader = root.SelectSingleNode("//Client[@Name='" + readerName + "']");
            //如果没有查到设置节点，则抛出异常
            if (nodeReader == null)
                throw new Exception("Node does not exist");
            // The reader must already have a ScanParamer with an Antenna child, as written by
            // SetScanParameterNode; otherwise this throws instead of creating them.
            XmlNode nodeScanParameter = nodeReader.SelectSingleNode("ScanParamer");
            nodeScanParameter.SelectSingleNode("Antenna").InnerText = ant;
            doc.Save(fn);
        }

        /// <summary>
        /// 获取打开的天线
        /// </summary>
        /// <param name="readerName"></param>
        /// <returns></returns>
        public string GetAntennaNode(string readerName)
        {
            string ant="";
            // Gives an empty string when the reader has no saved scan parameters, but a
            // ScanParamer without an Antenna child throws.
            XmlNode nodeScanParameter = root.SelectSingleNode("//Client[@Name='" + readerName + "']//ScanParamer");
            if (nodeScanParameter != null)
            {
                ant = nodeScanParameter.SelectSingleNode("Antenna").InnerText;
            }
            return ant;
        }

        /// <summary>
        /// 获取读写器名称列表
        /// </summary>
        public List<string> GetReadNames()
        {
            List<string> readNames = new List<string>();
            // Names come back in document order; every Client element must carry a Name attribute,
            // and the list is empty when there are none.
            XmlNodeList nodeClntList = root.SelectNodes("//Client");
            foreach (XmlNode node in nodeClntList)
            {
                readNames.Add(node.Attributes["Name"].Value);
            }
            return readNames;
        }
    }
}
