/*
 * Loads one question of a class from that class's XML file and fills a question object by
 * reflection. GetQuestionNode resolves the class to its file and picks the Question whose qNo
 * matches. FillQuestion then copies each property from the child element of the same name. A
 * missing node gives an empty QChoice but a null QOperation.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Xml;
using Models;
using Common;

namespace TDAL
{
    /// <summary>
    /// Questions of a class live in zxrditdata\&lt;qNumCode&gt;.rar, XML Questions/Question with one
    /// child element per property; qFileList is a comma list of file names.
    /// </summary>
    public static class QuestionService
    {
        public static QChoice GetChoiceByQnoClassXml(string qClass, int qNo)
        {
            QChoice q = new QChoice();
            XmlNode node = GetQuestionNode(qClass, qNo);
            if (node != null) FillQuestion(q, node);
            return q;
        }

        public static QOperation GetOprationInfoNoFile(string qClass, int qNo)
        {
            XmlNode node = GetQuestionNode(qClass, qNo);
            if (node == null) return null;
            QOperation q = new QOperation();
            FillQuestion(q, node);
            return q;
        }

        private static XmlNode GetQuestionNode(string qClass, int qNo)
        {
            QuesClass mQClass = QuesClassService.GetQuesClassInfoByClass(qClass);
            if (mQClass == null) return null;
            string file = CommonData.dataPath + "zxrditdata\\" + mQClass.qNumCode + ".rar";
            if (!System.IO.File.Exists(file)) return null;
            // The number goes straight into the XPath predicate, and when several nodes share a
            // qNo only the first is used.
            List<XmlNode> nodes = XMLHelper.GetXmlNodeListByXpath(file, "Questions/Question[qNo='" + qNo + "']");
            return nodes.Count > 0 ? nodes[0] : null;
        }

        private static void FillQuestion(Question q, XmlNode node)
        {
            foreach (PropertyInfo p in q.GetType().GetProperties())
            {
                string value = XMLHelper.GetSonStringByXpath(node, p.Name);
                // Int properties are parsed and string properties take the text as is. Any other
                // property type receives a List<string> split on commas with empty entries
                // dropped, so "a,,b" becomes [a, b].
                if (p.PropertyType == typeof(int)) p.SetValue(q, StringOper.ObjectToInt(value));
                else if (p.PropertyType == typeof(string)) p.SetValue(q, value);
                else p.SetValue(q, new List<string>(value.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries)));
            }
        }
    }
}
