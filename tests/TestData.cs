using System.IO;
using System.Windows.Forms;
using BLL;
using Models;
using TDAL;

static class TestData
{
    /// <summary>
    /// Runs LightInitSet as the program does, then points the data, ksdata and user paths at a
    /// fresh copy of the shipped data and loads the classes and exams from it.
    /// </summary>
    public static string Fresh()
    {
        new InitializationManager().LightInitSet();
        string root = Path.Combine(Path.GetTempPath(), "zx" + Path.GetRandomFileName()) + "/";
        Copy(Application.StartupPath + "/zxrddata", root + "zxrddata");
        Directory.CreateDirectory(root + "ksdata");
        CommonData.dataPath = root + "zxrddata/";
        CommonData.ksdataPath = root + "ksdata/";
        CommonData.userPath = root + "user/";
        CommonData.isSerTeacher = false;
        CommonData.examType = examType.unit;
        CommonData.curPaperList = null;
        CommonData.conStringJiaoData = new StartData().GetConnStr("DEFAULT");
        CommonData.AllQClassList = new QuesClassManager().GetQClassList();
        CommonData.AllExamList = new ExaminationService().GetExamListFromXml();
        return root;
    }

    public static void SetSetting(string name, string value)
    {
        string file = CommonData.dataPath + "zxrditdata/289023.rar";
        File.WriteAllText(file, name + ":" + value + "\r\n" + File.ReadAllText(file));
    }

    static void Copy(string src, string dst)
    {
        Directory.CreateDirectory(dst);
        foreach (string f in Directory.GetFiles(src)) File.Copy(f, Path.Combine(dst, Path.GetFileName(f)));
        foreach (string d in Directory.GetDirectories(src)) Copy(d, Path.Combine(dst, Path.GetFileName(d)));
    }
}
