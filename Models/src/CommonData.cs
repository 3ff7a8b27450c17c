using System;
using System.Collections.Generic;
using System.Drawing;

namespace Models
{
    /// <summary>
    /// Exam mode values are stored and compared as integers, so the numbers must not change.
    /// </summary>
    public enum examType
    {
        unit = 0,
        moni = 1,
        real = 2,
        self = 3,
        jiao = 4,
    }

    /// <summary>
    /// 考试数据
    /// </summary>
    public static class CommonData
    {
        /// <summary>
        /// 当前考试的科目
        /// </summary>
        public static Examination curExamination { get; set; }
        /// <summary>
        /// 当前试卷的题目
        /// </summary>
        public static List<CurPaper> curPaperList { get; set; }
        /// <summary>
        /// 用户报告
        /// </summary>
        public static string curReport { get; set; } = "";
        /// <summary>
        /// 每套试卷题目数量
        /// </summary>
        public static int quesCount { get; set; } = 1;
        /// <summary>
        /// 考试类型
        /// </summary>
        public static examType examType { get; set; }
        /// <summary>
        /// 所有题集类别
        /// </summary>
        public static List<QuesClass> AllQClassList { get; set; }
        /// <summary>
        /// 所有单元
        /// </summary>
        public static List<UnitInfo> AllUnitList { get; set; }
        /// <summary>
        /// 当前的总考试数
        /// </summary>
        public static List<Examination> AllExamList { get; set; }
        /// <summary>
        /// 当前的考试号
        /// </summary>
        public static int curExamNo { get; set; } = 0;
        /// <summary>
        /// 当前计算机
        /// </summary>
        public static SysPC curPC { get; set; }

        /// <summary>
        /// 当前用户
        /// </summary>
        public static SysUser curUser { get; set; }

        /// <summary>
        /// 当前科目
        /// </summary>
        public static SysSubject curSubject { get; set; }

        /// <summary>
        /// 当前用户的分数
        /// </summary>
        public static UserScore curUserScore { get; set; }

        /// <summary>
        /// 当前考试记录
        /// </summary>
        public static Kaoshi curJiaoKaoshi { get; set; }

        /// <summary>
        /// 当前备忘录分类
        /// </summary>
        public static string curMemoId { get; set; } = "";

        /// <summary>
        /// 当前编辑题目ID
        /// </summary>
        public static int curQuesId { get; set; } = 0;
        /// <summary>
        /// 剩余考试时间
        /// </summary>
        public static int remainingTime { get; set; } = 3000;

        /// <summary>
        /// 剩余阅读时间
        /// </summary>
        public static int remainTypeTime { get; set; } = 600;

        /// <summary>
        /// 网站地址
        /// </summary>
        public static string obretoUrl { get; set; } = "http://www.obreto.com/";

        /// <summary>
        /// 是否为考试提交 web主页面调用
        /// </summary>
        public static bool isJiaoJuan { get; set; } = false;

        /// <summary>
        /// 是否进入解析方式
        /// </summary>
        public static bool isJieXi { get; set; } = false;

        /// <summary>
        /// 接口 网页数据库服务器返回数据
        /// </summary>
        public static string connBackResult { get; set; } = "";

        /// <summary>
        /// 免费学员的卡号前缀
        /// </summary>
        public static string freeKhhPre { get; set; } = "999039";

        /// <summary>
        /// jiaoyan题库的FTP目录
        /// </summary>
        public static string teacherFtpUrl { get; set; } = "";

        /// <summary>
        /// Connection string for the jiao data store.
        /// </summary>
        public static string conStringJiaoData { get; set; } = "";
        public static Icon appIcon { get; set; }

        /// <summary>
        /// 取得图片 文件不存在时使用默认图片
        /// </summary>
        public static Bitmap GetPic(string picFileCode, string imgPath, string extension = ".rar")
        {
            string picFile = imgPath + picFileCode.Trim() + extension;
            if (!System.IO.File.Exists(picFile))
            {
                // This fallback ignores both imgPath and extension.
                picFile = dataPath + "img\\000000.jpg";
            }
            return new Bitmap(picFile);
        }

        public static string ksdataPath { get; set; } = "c:\\ksdata\\";
        /// <summary>
        /// 用户首设置文件
        /// </summary>
        public static string userDefaultPath { get; set; } = "C:\\OBRETO\\";
        /// <summary>
        /// 用户设置文件
        /// </summary>
        public static string userSetPath { get; set; } = "";

        /// <summary>
        /// 用户路径全程
        /// </summary>
        public static string userPath { get; set; } = "";
        /// <summary>
        /// 数据库路径
        /// </summary>
        public static string dataPath { get; set; } = "";

        /// <summary>
        /// 科目代码
        /// </summary>
        public static string kmdm { get; set; } = "";

        /// <summary>
        /// 是否为教师版
        /// </summary>
        public static bool isSerTeacher { get; set; } = false;

        public static string frmProductVersion { get; set; } = ""; //模块版本号 实例 2012DB200 后面200代表DB版
        public static string frmProductExeCode { get; set; } = ""; //产品模块代号 2011DB
        public static string frmProductZxrdStr { get; set; } = "";  //最新认定版本号 2011DB传200
        /// <summary>
        /// Working value used in version calculations together with frmProductZxrdStr.
        /// </summary>
        public static string zxrdBllCode { get; set; } = ""; //用于计算的变量
        public static string bllZxrdStr { get; set; } = "";  //用于计算的变量
        public static string tmpString { get; set; } = "";
        public static string tmpPcString { get; set; } = "";
        public static string dataInsertString { get; set; } = "";  //控制打开是否执行插入语句
        public static double firstScore { get; set; } = 0;  //试卷首次完成得分
        public static string firstScList { get; set; } = "";  //试卷首次完成得分记录
    }
}
