/*
 * Loads a table of error codes and their messages from a per-language XML file under the API
 * folder, picked by the UI culture's LCID when the type is first used and replaceable later
 * through Reset.
 */
using System.Xml;
using System.IO;
using System.Collections.Generic;
using System.Globalization;
using System.Threading;

namespace ReaderAPI {
    /// <summary>
    /// Error information list
    /// </summary>
    public class ErrInfoList {
        static ErrInfoList() {
            ErrDictionary = new Dictionary<string, string>();
            CultureInfo culture = Thread.CurrentThread.CurrentUICulture;
            if (File.Exists(APIPath.folderName + "\\language\\ErrCode(" + culture.LCID + ").xml")) {
                Reset(culture.LCID);
            } else {
                // There is no file for the current culture, so fall back to code 1033; Reset logs
                // an error if that file is missing too.
                Reset(1033);
            }
        }

        /// <summary>
        /// If you want to get the specific language returned by the API,please call this function.
        /// </summary>
        /// <param name="language">Languages Code ID.</param>
        public static void Reset(int language) {
            string path = APIPath.folderName + "\\language\\ErrCode(" + language + ").xml";
            if (File.Exists(path)) {
                XmlDocument document = new XmlDocument();
                document.XmlResolver = null;
                document.Load(path);
                XmlElement root = document.DocumentElement;
                // The dictionary is cleared only after a file is found and loaded, so a missing
                // file keeps the previous entries.
                ErrDictionary.Clear();
                foreach (XmlNode node in root.ChildNodes) {
                    if (node.NodeType == XmlNodeType.Element && node.LocalName == "Item") {
                        // The first child is the key and the second is the message text;
                        // Dictionary.Add throws if a key repeats.
                        ErrDictionary.Add(node.ChildNodes[0].InnerText, node.ChildNodes[1].InnerText);
                    }
                }
            } else {
                Util.logAndTriggerApiErr("ErrCode.xml", "FFF11", "", LogType.Fatal);
            }
        }

        /// <summary>
        /// Error information list
        /// </summary>
        public static Dictionary<string, string> ErrDictionary;
    }
}
