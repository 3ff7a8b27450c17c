using System.IO;
using System.Linq;
using System.Windows.Forms;
using Common;
using Models;
using MySql.Data.MySqlClient;
using TDAL;
using Xunit;

public class TdalTests
{
    [Fact]
    public void ClassListAndLookups()
    {
        // Every test starts from TestData.Fresh(). Its return value is the root folder used for
        // written files.
        TestData.Fresh();
        var service = new QuesClassService();
        // Classes come back in file order, not sorted.
        Assert.Equal(new[] { "A", "C", "W", "R" }, service.getAllQuesClassXmlList().Select(c => c.qClass));
        // Class lookup trims spaces, and an unknown class gives null.
        Assert.Equal("289111", QuesClassService.GetQuesClassInfoByClass(" W ").qNumCode);
        Assert.Equal("C", QuesClassService.GetQuesClassInfoByNumCode("289103").qClass);
        Assert.Null(QuesClassService.GetQuesClassInfoByClass("Z"));
        Assert.Equal("W", Assert.Single(service.GetAppClassList()).qClass);
        // Office 14.0 maps to "MS Office 2010", while et.exe gives "WPS" even with an empty key.
        Assert.Equal("MS Office 2010", service.getSoftName("WINWORD.EXE", "SOFTWARE\\Microsoft\\Office\\14.0\\Word"));
        Assert.Equal("WPS", service.getSoftName("et.exe", ""));
        Assert.True(QuesClassService.IsChoiceQues("C"));
        Assert.False(QuesClassService.IsChoiceQues("W"));
        Assert.False(QuesClassService.IsChoiceQues(""));
    }

    [Fact]
    public void ProgramPathForAClass()
    {
        string root = TestData.Fresh();
        var service = new QuesClassService();
        // A path to a missing exe returns 0.
        Assert.Equal(0, service.SetAppPathFromXml("W", root + "none.exe"));

        string exe = root + "word.exe";
        File.WriteAllText(exe, "");
        // Registers ProgIds for .doc and .docx so the open commands rewritten below can be
        // checked.
        new OpertionRegedit().SetRegistry("HKEY_CLASSES_ROOT\\.doc,", "Test.Doc");
        new OpertionRegedit().SetRegistry("HKEY_CLASSES_ROOT\\.docx,", "Test.Docx");
        // Success returns 1 and stores the path in Wexepath.txt, the ProgId open commands and
        // qExeName. It also leaves exactly one timestamped .bak with the old winword.exe.
        Assert.Equal(1, service.SetAppPathFromXml("W", exe));
        Assert.Equal(exe, File.ReadAllText(Application.StartupPath + "/Wexepath.txt"));
        foreach (string progId in new[] { "Test.Doc", "Test.Docx" })
            Assert.Equal("\"" + exe + "\" \"%1\"", new OpertionRegedit().GetRegistry("HKEY_CLASSES_ROOT\\" + progId + "\\shell\\Open\\command,"));
        string classFile = CommonData.dataPath + "zxrditdata/289035.rar";
        Assert.Equal(exe, XMLHelper.GetXmlNodeTextByXPath(classFile, "QuesClasss/QuesClass[qClass='W']/qExeName"));
        string backup = Assert.Single(Directory.GetFiles(CommonData.dataPath + "zxrditdata", "289035.rar.*.bak"));
        Assert.Contains("<qExeName>winword.exe</qExeName>", File.ReadAllText(backup));
    }

    [Fact]
    public void Exams()
    {
        TestData.Fresh();
        var service = new ExaminationService();
        Assert.Equal(2, CommonData.AllExamList.Count);
        Assert.Equal("模拟考试2", service.GetExamByNo(1).eName);
        Assert.Null(service.GetExamByNo(2));

        // Number 200 is the random exam: three class slots, type R, 3 questions, 1800 s.
        Examination random = service.GetExamByNo(200);
        Assert.Equal("随机考试", random.eName);
        Assert.Equal("A,A,W", random.eClassList);
        Assert.Equal("R", random.eTypeList);
        Assert.Equal("3", random.eTypeNum);
        Assert.Equal(1800, random.eTime);

        // uSelf=1 switches to the self-made variant, which changes the name and the lists.
        TestData.SetSetting("uSelf", "1");
        Examination self = service.GetExamByNo(1);
        Assert.Equal("模拟考场2", self.eName);
        Assert.Equal("2,3,2", self.eQNoList);
        Assert.Equal("2,2,10", self.eValueList);

        // A random PC name keeps kaoshi rows from other runs out. Number 300 is null until rows
        // exist for this PC.
        CommonData.curPC.pcName = "pc" + StringOper.InitRandNum(8);
        Assert.Null(service.GetExamByNo(300));
        MySql_Helper.Update(CommonData.conStringJiaoData, "INSERT INTO kaoshi(userNo,pcName,ques) VALUES('1',@pc,'0'),('2',@pc,'1')",
            new MySqlParameter("@pc", CommonData.curPC.pcName));
        // Of the two rows, the one with userNo 2 is taken, and the exam is index 1, matching its
        // ques 1.
        Assert.Same(CommonData.AllExamList[1], service.GetExamByNo(300));
        Assert.Equal("2", CommonData.curJiaoKaoshi.userNo);

        // Two question numbers give eNum 2 and typeNum "2", with one value for the single class.
        Examination unit = service.GetExamByUnitDetail(new UnitDetail() { uDNo = 7, uName = "u", uClass = "A", uQNoList = "3,1" });
        Assert.Equal(2, unit.eNum);
        Assert.Equal("2", unit.eValueList);
        Assert.Equal("A", unit.eTypeList);
        Assert.Equal("2", unit.eTypeNum);
    }

    [Fact]
    public void PaperMixesChoiceAndOperationQuestions()
    {
        TestData.Fresh();
        var papers = new CurPaperService().GetCurPaperNoDataList(CommonData.AllExamList[0]);
        Assert.Equal(5, CommonData.quesCount);
        // Choice questions share big number 0, and qHerNo restarts at 1 in each group.
        Assert.Equal(new[] { 0, 0, 0, 1, 2 }, papers.Select(p => p.qBigNo));
        Assert.Equal(new[] { 1, 2, 3, 1, 1 }, papers.Select(p => p.qHerNo));
        Assert.Equal("单项选择题", papers[0].qBigClassName);
        Assert.Equal("判断题", papers[3].qBigClassName);
        Assert.Equal("计算机中存储数据的基本单位是", papers[0].qTitle);
        Assert.Equal("字节", papers[0].choiceB);
        // 5 is beyond the class's 3 questions and wraps to 2; 0 gives the placeholder.
        Assert.Equal(2, papers[1].qNo);
        Assert.Equal("C", papers[1].qStAnswer);
        Assert.Equal("空白题目,请继续做下一题。这个题号是个占位符", papers[2].qTitle);

        CurPaper op = papers[4];
        Assert.Equal(CommonData.userPath + "\\01\\", op.oFilePath);
        Assert.Equal("打开" + CommonData.userPath + "\\01下的文件ks1.txt，在文末加上一行“考试结束”，完成后保存。", op.qTitle);
        Assert.Equal("winword.exe", op.oExeFile);
        Assert.Equal(new[] { "ks1.txt" }, op.qFileList);

        // The raw title holds "[nopost]" (see the marked list below). The paper drops the marker
        // and the closing save sentence.
        var nopost = new CurPaperService().GetCurPaperNoDataList(CommonData.AllExamList[1])[2];
        Assert.Equal("打开" + CommonData.userPath + "\\02下的文件ks2.txt，删除第一行", nopost.qTitle);

        // Only two question numbers are given, so the paper has 2 entries despite three class
        // slots and typeNum 3.
        Assert.Equal(2, new CurPaperService().GetCurPaperNoDataList(new Examination() { eQNoList = "1,2", eClassList = "A,A,A", eValueList = "2", eTypeList = "A", eTypeNum = "3" }).Count);
        string opFile = CommonData.dataPath + "zxrditdata/289111.rar";
        // A main file of "EX@ab" sets the program to "ab" and the main file to "0".
        File.WriteAllText(opFile, File.ReadAllText(opFile).Replace("<oMainFileName>ks1.txt", "<oMainFileName>EX@ab"));
        op = new CurPaperService().GetCurPaperNoDataList(CommonData.AllExamList[0])[4];
        Assert.Equal("ab", op.oExeFile);
        Assert.Equal("0", op.oMainFileName);
    }

    [Fact]
    public void MarkedQuestions()
    {
        TestData.Fresh();
        QuesClassService.AddSignByClass("A", "3");
        QuesClassService.AddSignByClass("A", "1");
        QuesClassService.AddSignByClass("W", "2");
        // Marking twice keeps a single mark, so the count below is 2.
        QuesClassService.AddSignByClass("W", "2");
        Assert.True(QuesClassService.IsSignByClass("A", "1"));
        Assert.False(QuesClassService.IsSignByClass("A", "2"));
        // Marks are listed in marking order. Spaces in the input are ignored, and "0" means none.
        Assert.Equal("3,1", QuesClassService.GetSignListByClassQnoList("A", "1, 2,3"));
        Assert.Equal("0", QuesClassService.GetSignListByClassQnoList("C", "1,2"));

        QuesClassService.DelSignByClass("A", "3");
        Assert.False(QuesClassService.IsSignByClass("A", "3"));
        Assert.Equal("1", QuesClassService.GetSignListByClassQnoList("A", "1,3"));

        var signs = QuesClassService.getAllSignQuess();
        Assert.Equal(2, signs.Count);
        Assert.Equal("计算机中存储数据的基本单位是", signs[0].qTitle);
        Assert.Equal("单项选择题", signs[0].qCName);
        Assert.Equal(2, signs[1].qNo);
        Assert.Equal("Word操作题", signs[1].qCName);
        Assert.Equal("删除第一行[nopost]", signs[1].qTitle);
    }

    [Fact]
    public void TeacherStoreIsFilledFromTheXml()
    {
        TestData.Fresh();
        var service = new QuesClassService();
        // Returns the 4 classes loaded. Each class file is also recorded in datafile with its MD5.
        Assert.Equal(4, service.Xml2Data());
        var classes = service.getAllQuesClassDataList();
        Assert.Equal(new[] { "A", "C", "W", "R" }, classes.Select(c => c.qClass));
        Assert.Equal("doc,docx", classes[2].qExtension);
        Assert.Equal(10f, classes[2].qScore);

        using (var dr = MySql_Helper.GetReader(CommonData.conStringJiaoData, "SELECT fileName, md5 FROM datafile ORDER BY fileName"))
        {
            foreach (string code in new[] { "289035", "289101", "289103", "289111", "289199" })
            {
                Assert.True(dr.Read());
                Assert.Equal(code + ".rar", dr.GetString(0));
                Assert.Equal(new FileSystemOperation().GetMD5HashFromFile(CommonData.dataPath + "zxrditdata/" + code + ".rar"), dr.GetString(1));
            }
            Assert.False(dr.Read());
        }
        File.Delete(CommonData.dataPath + "zxrditdata/289035.rar");
        // With a class file missing it returns 0, and the rows already stored stay.
        Assert.Equal(0, service.Xml2Data());
        Assert.Equal(4, service.getAllQuesClassDataList().Count);
        // A wrong password yields null rather than an exception.
        CommonData.conStringJiaoData = CommonData.conStringJiaoData.Replace("password=", "password=x");
        Assert.Null(service.getAllQuesClassDataList());
    }
}
