/*
 * Holds one user's account record: number, password, name, class, sex, age, ID and card numbers,
 * phone, status and a memo. It is Serializable, and CommonData.curUser holds the current instance.
 */
using System;

namespace Models
{
    [Serializable]
    public class SysUser
    {
        public string userNo { get; set; } = "";
        public string userPwd { get; set; } = "";
        public string userName { get; set; } = "";
        public string userClass { get; set; } = "";
        public string userSex { get; set; } = "";
        public int userAge { get; set; }
        public string userCreditID { get; set; } = "";
        public string userCardNo { get; set; } = "";
        public string userPhoneNumber { get; set; } = "";
        public int userStats { get; set; }
        public string userMemo { get; set; } = "";
    }
}
