using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml;
using Models;
using Common;

namespace BLL
{
    public class SysUserManager
    {
        /// <summary>
        /// The user from the users file; a user with only that number when it is not there.
        /// </summary>
        public SysUser GetUserByNo(string no)
        {
            SysUser user = new SysUser() { userNo = no };
            // LightInitSet asks for the user before it sets dataPath, so the file is found from
            // the program's folder.
            string file = Application.StartupPath + "\\zxrddata\\zxrditdata\\289039.rar";
            if (!System.IO.File.Exists(file)) return user;
            List<XmlNode> nodes = XMLHelper.GetXmlNodeListByXpath(file, "SysUsers/SysUser[userNo='" + no + "']");
            if (nodes.Count == 0) return user;
            user.userName = XMLHelper.GetSonStringByXpath(nodes[0], "userName");
            user.userClass = XMLHelper.GetSonStringByXpath(nodes[0], "userClass");
            user.userStats = StringOper.ObjectToInt(XMLHelper.GetSonStringByXpath(nodes[0], "userStats"));
            return user;
        }
    }
}
