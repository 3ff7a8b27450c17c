/*
 * Exercises the business layer against a fresh copy of the shipped data. Each test first calls
 * TestData.Fresh, which resets the shared static CommonData fields and returns a new temporary
 * root. It then drives a manager or static helper and checks what that leaves in CommonData, on
 * disk or in its return value. Because every test reads and writes the same static CommonData,
 * these tests depend on the assembly-wide attribute in ModelsTests that disables parallel runs.
 * The PingRule tests list rule code, student value, answer and expected result, while the update
 * test also needs UpdateServer and a WinForms timer to dismiss message boxes.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using BLL;
using Common;
using Models;
using TDAL;
using Xunit;

public class BllTests
{
    [Fact]
    public void StartupFillsCommonData()
    {
        string root = TestData.Fresh();
        // AllInitSet builds ksdataPath from the systemdrive variable: root plus sys gives
        // root+sys\ksdata\, and the folder is created.
        Environment.SetEnvironmentVariable("systemdrive", root + "sys");
        var init = new InitializationManager();
        init.AllInitSet();
        // Only the length of the user number, six, is checked.
        Assert.Equal(6, CommonData.curUser.userNo.Length);
        Assert.Equal("考生", CommonData.curUser.userName);
        Assert.Equal(root + "sys\\ksdata\\", CommonData.ksdataPath);
        Assert.True(Directory.Exists(root + "sys/ksdata"));
        Assert.Equal("2024OFFI", CommonData.curSubject.km);
        Assert.Equal("689", CommonData.curSubject.reg1);
        Assert.Equal(Environment.MachineName, CommonData.curPC.pcName);
        // zxrdBllCode must equal the MD5 of the BLL.dll beside the test binary, computed with the
        // same FileSystemOperation helper.
        Assert.Equal(new FileSystemOperation().GetMD5HashFromFile(Application.StartupPath + "/BLL.dll"), CommonData.zxrdBllCode);
        // AllInitSet replaces the user path that Fresh set with the fixed C:\itexam\ path.
        Assert.Equal("C:\\itexam\\", CommonData.userPath);
        Assert.False(CommonData.isSerTeacher);
        Assert.Contains("server=localhost;", CommonData.conStringJiaoData);
        // GetConSuccess returns "success" for a working connection string and an error message
        // otherwise. Corrupting the password makes the database refuse, so the message contains
        // "denied".
        Assert.Equal("success", init.GetConSuccess(CommonData.conStringJiaoData));
        Assert.Contains("denied", init.GetConSuccess(CommonData.conStringJiaoData.Replace("password=", "password=x")));

        // SetSetting prepends a serIP line to a settings file in the copied data. After applySer,
        // both the teacher FTP URL, on port 5168, and the database server point at that address.
        TestData.SetSetting("serIP", "127.0.0.1");
        Assert.True(init.applySer());
        Assert.Equal("ftp://127.0.0.1:5168/", CommonData.teacherFtpUrl);
        Assert.Contains("server=127.0.0.1;", CommonData.conStringJiaoData);
        Assert.Equal("success", init.GetConSuccess(CommonData.conStringJiaoData));

        // GetUserPath adds a trailing backslash to userSetPath.
        CommonData.userSetPath = root + "u";
        Assert.Equal(root + "u\\", init.GetUserPath());
    }

    [Fact]
    public void PaperFilesAreCopiedIntoTheUserFolder()
    {
        TestData.Fresh();
        var manager = new PaperManager();
        // initDataFile reports completion by setting tmpString to [finishdatafile]. It runs a
        // second time below to check that copying into folders that already exist also completes.
        manager.initDataFile();
        Assert.Equal("[finishdatafile]", CommonData.tmpString);
        // For the second exam, GetCurPaperDataList returns 3 questions, and afterwards
        // remainingTime is 60 and remainTypeTime is 600.
        Assert.Equal(3, manager.GetCurPaperDataList(CommonData.AllExamList[1]));
        Assert.Equal(60, CommonData.remainingTime);
        Assert.Equal(600, CommonData.remainTypeTime);
        manager.initDataFile();
        Assert.Equal("[finishdatafile]", CommonData.tmpString);
        // The third paper's oFilePath is the folder its files were copied to. ks2.txt must arrive
        // with CRLF line endings, and readme.txt must sit beside it.
        string folder = CommonData.curPaperList[2].oFilePath;
        Assert.Equal("第一行\r\n第二行\r\n", File.ReadAllText(folder + "ks2.txt"));
        Assert.True(File.Exists(folder + "readme.txt"));

        // Marks are stored per question class and number, here class A number 3. Saving with uSign
        // false removes the mark again.
        CurPaper q = CommonData.curPaperList[0];
        q.uSign = true;
        PaperManager.SaveSignByClass(q);
        Assert.True(QuesClassService.IsSignByClass("A", "3"));
        q.uSign = false;
        PaperManager.SaveSignByClass(q);
        Assert.False(QuesClassService.IsSignByClass("A", "3"));
    }

    [Fact]
    public void SignQuesManagerListsMarkedQuestions()
    {
        TestData.Fresh();
        // With the class list cleared, SignQuesManager has to work without the cached classes.
        CommonData.AllQClassList = null;
        SignQuesManager.SaveSignByClass(new CurPaper() { qClass = "C", qNo = 2, uSign = true });
        // Setting and then clearing the W 1 mark leaves only the C 2 mark. getAllSignQuess
        // therefore returns one entry, with the class name and title read from the data.
        SignQuesManager.SaveSignByClass("W", "1", true);
        SignQuesManager.SaveSignByClass("W", "1", false);
        SignQuesSim sign = Assert.Single(SignQuesManager.getAllSignQuess());
        Assert.Equal("判断题", sign.qCName);
        Assert.Equal("内存断电后数据不会丢失。", sign.qTitle);
    }

    [Fact]
    public void DisplayRendersRtf()
    {
        // The title and choices contain the RTF control characters {, } and \, which must come out
        // escaped as \{, \} and \\.
        var q = new CurPaper() { qClass = "A", qTitle = "T{x}", choiceA = "a", choiceB = "b\\1", choiceC = "c", choiceD = "d", cNo = 1, uScore = 2, uErrInfo = "√ok◎×bad", qAnalysis = "why" };
        // With both flags false, only the title and the four lettered choices are rendered, closed
        // by \cf0\par}.
        string rtf = Display.InitRTFTitle(q, false, false);
        Assert.StartsWith("{\\rtf1", rtf);
        Assert.EndsWith("\\fs22 T\\{x\\}\\par [A].a\\par [B].b\\\\1\\par [C].c\\par [D].d\\par \\cf0\\par}", rtf);

        q.qClass = "C";
        // Class C renders with the fixed options 正确 and 错误. With both flags true, a scoring block
        // follows: uErrInfo is split on ◎, parts marked √ use colour 2 and parts marked × use
        // colour 1, then the analysis section.
        rtf = Display.InitRTFTitle(q, true, true);
        Assert.EndsWith("\\fs22 T\\{x\\}\\par [A].正确\\par [B].错误\\par \\cf3 \\par 【评分详情】\\par 第2题得分：2\\par \\cf2 ok\\par \\cf1 bad\\par "
            + "\\cf2 \\par 试题解析\\cf4 \\par why\\cf0\\par}", rtf);

        // Report2Rtf also splits on ◎ and keeps the √ or × mark in the text. A part with neither
        // mark gets colour 0.
        Assert.EndsWith("\\fs22 \\cf2 √right\\par \\cf1 ×wrong\\par \\cf0 plain\\par \\cf0\\par}", Display.Report2Rtf("√right◎×wrong◎plain"));
        // Empty input gives an empty string, not an empty RTF document.
        Assert.Equal("", Display.Report2Rtf(""));
        Assert.EndsWith("\\fs22 \\cf1 ×C:\\\\a\\{b\\}\\par \\cf0\\par}", Display.Report2Rtf("×C:\\a{b}"));
        // txtIniToRtf maps [red] to colour 1 and [blue] to colour 4, at font size 18 instead of
        // 22.
        Assert.EndsWith("\\fs18 \\cf1 x\\cf0  \\cf4 y\\cf0 \\cf0\\par}", new Display().txtIniToRtf("[red]x[/red] [blue]y[/blue]"));
    }

    [Fact]
    public void ContainmentAndEqualityRules()
    {
        // ComPare takes a rule code, the student's value and the answer. Here -> ignores line
        // breaks and case, so Hello\r\nWorld contains helloworld.
        Assert.True(PingRule.ComPare("->", "Hello\r\nWorld", "helloworld"));
        // A value beginning with Gallaro_Nofile_ fails even though it contains the answer.
        Assert.False(PingRule.ComPare("->", "Gallaro_Nofile_x", "x"));
        Assert.True(PingRule.ComPare("!>", "abc", "d"));
        Assert.True(PingRule.ComPare("L>", "abc", "ab"));
        Assert.True(PingRule.ComPare("R>", "abc", "bc"));
        // For R>, bcabc passes because it ends with bc.
        Assert.True(PingRule.ComPare("R>", "bcabc", "bc"));
        Assert.True(PingRule.ComPare("<-", "b", "abc"));
        // An empty value fails <-, and a single space fails <L.
        Assert.False(PingRule.ComPare("<-", "", "abc"));
        Assert.False(PingRule.ComPare("<L", " ", "abc"));
        Assert.True(PingRule.ComPare("<!", "x", "abc"));
        Assert.True(PingRule.ComPare("<R", "c", "abc"));
        Assert.True(PingRule.ComPare("!=", "a", "b"));
        // == is case-sensitive but trims spaces, and a null value fails.
        Assert.False(PingRule.ComPare("==", "Abc", "abc"));
        Assert.True(PingRule.ComPare("==", " Abc ", "Abc"));
        Assert.False(PingRule.ComPare("==", null, "Abc"));
        // #= treats ¥ and ￥ as the same character and ignores inner spaces.
        Assert.True(PingRule.ComPare("#=", "¥1 00", "￥100"));
        Assert.True(PingRule.ComPare("=2", "b", "a::b"));
        // FE matches a cell reference written with the [book1] prefix and $ signs against the
        // plain sheet1!a1.
        Assert.True(PingRule.ComPare("FE", "[book1]sheet1!$a$1", "sheet1!a1"));
        // T= fails even when the two texts are identical.
        Assert.False(PingRule.ComPare("T=", "a", "a"));
        // ZZ trims spaces but keeps case, and null fails.
        Assert.True(PingRule.ComPare("ZZ", " x ", "x"));
        Assert.False(PingRule.ComPare("ZZ", "X", "x"));
        Assert.False(PingRule.ComPare("ZZ", null, "x"));
    }

    [Fact]
    public void NumericRules()
    {
        Assert.True(PingRule.ComPare("N=", "12", "12"));
        // N= fails for equal values that are not numbers.
        Assert.False(PingRule.ComPare("N=", "abc", "abc"));
        Assert.True(PingRule.ComPare("N2", "110", "100##10"));
        // D= passes 201 against 200 but fails 203. It also fails -203 against -200, while 0
        // against 0 passes.
        Assert.True(PingRule.ComPare("D=", "201", "200"));
        Assert.False(PingRule.ComPare("D=", "203", "200"));
        Assert.False(PingRule.ComPare("D=", "-203", "-200"));
        Assert.True(PingRule.ComPare("D=", "0", "0"));
        // M= passes 209 against 200 but fails 211 and -211 against -200.
        Assert.True(PingRule.ComPare("M=", "209", "200"));
        Assert.False(PingRule.ComPare("M=", "211", "200"));
        Assert.False(PingRule.ComPare("M=", "-211", "-200"));
        // <> takes the range as low::high and includes the bound 1300. 1350 falls outside it.
        Assert.True(PingRule.ComPare("<>", "1300", "1200::1300"));
        Assert.False(PingRule.ComPare("<>", "1350", "1200::1300"));
        Assert.True(PingRule.ComPare(">=", "5", "5"));
        Assert.False(PingRule.ComPare("<=", "6", "5"));
    }

    [Fact]
    public void CountingAndColourRules()
    {
        // E2 splits the answer on ~. The value "a b" passes against a~b~c, while "a" alone fails.
        Assert.True(PingRule.ComPare("E2", "a b", "a~b~c"));
        Assert.False(PingRule.ComPare("E2", "a", "a~b~c"));
        Assert.True(PingRule.ComPare("E1", "ABC", "abc"));
        Assert.True(PingRule.ComPare("F1", "x y z", "yz"));
        Assert.False(PingRule.ComPare("G1", "ABC", "abc"));
        Assert.True(PingRule.ComPare("U>", "abc", "x~y"));
        Assert.False(PingRule.ComPare("EU", "abc", "a~z##c"));
        Assert.True(PingRule.ComPare("EU", "abd", "a##c"));
        // For ab occurring twice in abab, A2 passes and B3 fails.
        Assert.True(PingRule.ComPare("A2", "abab", "ab"));
        Assert.False(PingRule.ComPare("B3", "abab", "ab"));
        Assert.True(PingRule.ComPare("C2", "ab", "ab"));
        // The same pair of hex colours passes CR but fails CS.
        Assert.True(PingRule.ComPare("CR", "ff0000", "f00a00"));
        Assert.False(PingRule.ComPare("CS", "ff0000", "f00a00"));
        Assert.True(PingRule.ComPare("CM", "000001", "ffffff~000000"));
        Assert.Equal("", PingRule.MyDesin("x"));
    }

    [Fact]
    public void VersionCheckAndUpdate()
    {
        string root = TestData.Fresh();
        string served = root + "served/";
        Directory.CreateDirectory(served);
        File.WriteAllText(served + "uplist.ini", "new.txt,updated_by_test.txt\r\n");
        File.WriteAllText(served + "new.txt", "new content");
        string up = Application.StartupPath + "/updata/";
        // The updata folder is emptied so that version files from earlier runs cannot satisfy the
        // assertions.
        foreach (string f in Directory.GetFiles(up)) File.Delete(f);
        // Fresh sets neither curSubject nor kmdm. kmdm is the last four characters of km in lower
        // case, so 2024OFFI gives offi, the prefix of the zip name below.
        CommonData.curSubject = new SysSubjectManager().GetSysSubjectInfo();
        CommonData.kmdm = StringOper.GetRightStr(SysParaManager.GetSysValue("km"), 4).ToLower();
        var init = new InitializationManager();
        CommonData.obretoUrl = "http://127.0.0.1:1/";
        // Nothing listens on loopback port 1, so getNewVerInfo returns "error".
        Assert.Equal("error", init.getNewVerInfo());
        // The server announces big version 2024.01 and small version 2024.02. getNewVerInfo
        // returns the big version prefixed with V and writes the two versions' records to
        // urlbver.ini and urlsver.ini.
        using (var server = new UpdateServer(served, "2024.01", "2024.02"))
        {
            CommonData.obretoUrl = server.Url;
            Assert.Equal("V2024.01", init.getNewVerInfo());
            Assert.Equal("2024.01", File.ReadAllText(up + "urlbver.ini"));
            string sver = File.ReadAllText(up + "urlsver.ini");
            Assert.StartsWith("zxrdver[2024.01][Ver]2024.02[endVer][Md5]", sver);
            // The zip named after kmdm and the small version is downloaded from the [addr] field
            // into updata before SmallUpdataFile runs.
            new FileSystemOperation().DownloadFile(StringOper.GetMidStr(sver, "[addr]", "[endaddr]"), up + "offi2024.02.zip", null);
        }
        // The user times count is set to 7 so the test can check that the update resets it to 0.
        File.WriteAllText(new StartData().getUserTimesFile(), "7");
        int boxes = 0;
        var timer = new Timer() { Interval = 200 };
        // SmallUpdataFile shows modal message boxes. The timer keeps firing inside their message
        // loop, closing and counting every open form, and exactly two are expected.
        timer.Tick += (s, e) => { foreach (Form f in Application.OpenForms.Cast<Form>().ToList()) { boxes++; f.Close(); } };
        timer.Start();
        init.SmallUpdataFile();
        timer.Stop();
        Assert.Equal(2, boxes);
        Assert.Equal("new content", File.ReadAllText(Application.StartupPath + "/updated_by_test.txt"));
        File.Delete(Application.StartupPath + "/updated_by_test.txt");
        // After the update, setupver.ini holds the small version.
        Assert.Equal("2024.02", File.ReadAllText(up + "setupver.ini"));
        Assert.Equal(0, new StartData().getUserTimesNum());
    }

    [Fact]
    public void RegistrationStaysInForce()
    {
        TestData.Fresh();
        var init = new InitializationManager();
        // After a key that is not in the five-group form, the stored codes read as the repeated A
        // and B strings below.
        init.getRegNewInfo("12345");
        SysPC pc = new SysCurPCManager().GetPCInfo();
        Assert.Equal("AAAAAAAAAAAAAAAAAAAAAAAAAAAAA", pc.pcStrZcm);
        Assert.Equal("BBBBBBBBBBBBBBBBBBBBBBBBBBBBB", pc.pcNumZcm);

        // Once WriteRegCC has stored codes, a full five-group key does not replace them.
        new SysRegInfo().WriteRegCC("kept1", "kept2");
        init.getRegNewInfo("12345-67890-12345-67890-12345");
        Assert.Equal("kept1", new SysCurPCManager().GetPCInfo().pcStrZcm);
        Assert.False(new SysRegInfo().isRightNumberZcm("12345-67890-12345-67890-12345", "0", "0123456789", "0123456789"));
        // isRightNumberZcm rejects both inputs, including a key with + in place of a dash.
        Assert.False(new SysRegInfo().isRightNumberZcm("12345-67890-12345-67890+12345", "2", "2", "6"));
    }

    [Fact]
    public void PingReportsSuccess()
    {
        Assert.Contains("Address: 127.0.0.1", new CmdOrder().GetPing("127.0.0.1"));
        // Names under .invalid never resolve, so GetPing returns 请求失败 followed by a newline.
        Assert.Equal("请求失败" + Environment.NewLine, new CmdOrder().GetPing("no.such.host.invalid"));
    }
}
