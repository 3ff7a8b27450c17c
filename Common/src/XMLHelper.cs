/*
 * Loads an XML file afresh on every call and answers XPath queries against it. It returns node
 * lists, the text of a single child node, or all the text below a node. It also replaces the text
 * of every matching node and saves the file back.
 */
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml;

namespace Common
{
    /// <summary>
    /// XML 文件读写
    /// </summary>
    public class XMLHelper
    {
        private static XmlDocument LoadDoc(string file)
        {
            XmlDocument doc = new XmlDocument();
            using (FileStream fs = File.OpenRead(file))
            {
                // The stream is closed as soon as the document is loaded, so SetNodeTxt can later
                // rewrite the same file.
                doc.Load(fs);
            }
            return doc;
        }

        public static List<XmlNode> GetXmlNodeListByXpath(string file, string xpath)
        {
            List<XmlNode> list = new List<XmlNode>();
            // The matches are copied into a list so callers can index them; no match gives an
            // empty list.
            foreach (XmlNode node in LoadDoc(file).SelectNodes(xpath))
            {
                list.Add(node);
            }
            return list;
        }

        public static string GetSonStringByXpath(XmlNode node, string xpath)
        {
            XmlNode son = node.SelectSingleNode(xpath);
            // Only the first match counts, a missing node gives "" instead of null, and InnerText
            // joins all the text below the node.
            return son == null ? "" : son.InnerText;
        }

        public static string GetXmlNodeTextByXPath(string file, string xpath)
        {
            // The document itself is the starting node, so the path starts at the root element,
            // for example "SysUsers/SysUser/userName".
            return GetSonStringByXpath(LoadDoc(file), xpath);
        }

        public static XmlNode GetRootNodeByFile(string file)
        {
            return LoadDoc(file).DocumentElement;
        }

        /// <summary>
        /// All text below the node, joined by sep.
        /// </summary>
        public static string ReadNodeText(XmlNode node, string sep)
        {
            List<string> texts = new List<string>();
            // Text nodes are collected in document order: <a>x<b>y</b></a> with sep "|" gives
            // "x|y".
            foreach (XmlNode text in node.SelectNodes(".//text()"))
            {
                texts.Add(text.Value);
            }
            return string.Join(sep, texts);
        }

        /// <summary>
        /// Sets the text of every node that matches, saves the file and returns how many.
        /// </summary>
        public int SetNodeTxt(string file, string xpath, string text)
        {
            XmlDocument doc = LoadDoc(file);
            XmlNodeList nodes = doc.SelectNodes(xpath);
            foreach (XmlNode node in nodes)
            {
                // Setting InnerText replaces any child elements of the node with the plain text.
                node.InnerText = text;
            }
            // File.Create empties the file before the save; this is harmless because the whole
            // document is already in memory.
            using (FileStream fs = File.Create(file))
            {
                doc.Save(fs);
            }
            // Zero matches still rewrite the file and return 0.
            return nodes.Count;
        }
    }
}
