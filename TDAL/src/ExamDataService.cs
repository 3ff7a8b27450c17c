using System.Reflection;
using MySql.Data.MySqlClient;
using Models;
using Common;

namespace TDAL
{
    public class ExamDataService
    {
        /// <summary>
        /// The exam the teacher bound to this PC: the newest kaoshi row for its name becomes
        /// curJiaoKaoshi, and its ques is the exam's index in AllExamList. Null when there is none.
        /// </summary>
        public Examination GetExamByJiaoShi()
        {
            string qSql = "SELECT * FROM kaoshi WHERE pcName=@pcName ORDER BY pid DESC LIMIT 1";
            Kaoshi ks = null;
            using (MySqlDataReader qdr = MySql_Helper.GetReader(CommonData.conStringJiaoData, qSql,
                new MySqlParameter("@pcName", CommonData.curPC.pcName)))
            {
                if (qdr == null || !qdr.Read()) return null;
                ks = new Kaoshi();
                foreach (PropertyInfo p in typeof(Kaoshi).GetProperties())
                {
                    if (p.PropertyType == typeof(int)) p.SetValue(ks, StringOper.ObjectToInt(qdr[p.Name]));
                    else p.SetValue(ks, StringOper.ObjectToString(qdr[p.Name]));
                }
            }
            CommonData.curJiaoKaoshi = ks;
            int eNo = StringOper.ObjectToInt(ks.ques);
            if (CommonData.AllExamList == null || eNo < 0 || eNo >= CommonData.AllExamList.Count) return null;
            return CommonData.AllExamList[eNo];
        }
    }
}
