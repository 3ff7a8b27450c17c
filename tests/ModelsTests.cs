/*
 * Tests two Models helpers directly: parsing scoring-rule text into PingFenItem lists, and
 * GetFileInitValue, which reads a value from a path according to a type keyword. The assembly
 * attribute disables parallel runs for every test class, because they share static CommonData.
 */
using System.Drawing;
using System.IO;
using System.IO.Compression;
using Models;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class ModelsTests
{
    [Fact]
    public void ScoringRulesAreParsedFromText()
    {
        // Items are split on ◎ and fields on commas: number, value, compare type, three more
        // fields, then everything else as the answer. So y,z stays one answer.
        var items = PingFenItem.GetPingItemListByStr("1,5,->,a,b,c,x◎2,3,==,,,,y,z");
        Assert.Equal(2, items.Count);
        Assert.Equal("1", items[0].pNo);
        Assert.Equal(5, items[0].pValue);
        Assert.Equal("->", items[0].pCompareType);
        Assert.Equal("x", items[0].pAnswer);
        Assert.Equal("==", items[1].pCompareType);
        Assert.Equal("y,z", items[1].pAnswer);
        Assert.Empty(PingFenItem.GetPingItemListByStr(""));
        // Of the three segments, only one yields an item.
        Assert.Single(PingFenItem.GetPingItemListByStr("◎x◎3,2"));
    }

    [Fact]
    public void FileValuesAreReadForGrading()
    {
        string dir = Path.Combine(Path.GetTempPath(), "pf" + Path.GetRandomFileName());
        Directory.CreateDirectory(dir);
        var item = new PingFenItem();
        // FOLD returns 1 or 0 depending on whether the directory exists. The keyword is trimmed
        // and matched without regard to case.
        Assert.Equal("1", item.GetFileInitValue(dir, " fold "));
        Assert.Equal("0", item.GetFileInitValue(dir + "/none", "FOLD"));
        Assert.Equal("NOFILE", item.GetFileInitValue(dir + "/none.txt", "TXT"));

        File.WriteAllText(dir + "/a.txt", "line1\r\nline2");
        // TXT drops line breaks, an unknown keyword returns the raw text, EXIT reports that the
        // file exists, and RAR gives 12, matching the 12 bytes written.
        Assert.Equal("line1line2", item.GetFileInitValue(dir + "/a.txt", "txt"));
        Assert.Equal("line1\r\nline2", item.GetFileInitValue(dir + "/a.txt", "OTHER"));
        Assert.Equal("1", item.GetFileInitValue(dir + "/a.txt", "EXIT"));
        Assert.Equal("12", item.GetFileInitValue(dir + "/a.txt", "RAR"));

        using (var bmp = new Bitmap(3, 2)) bmp.Save(dir + "/p.png", System.Drawing.Imaging.ImageFormat.Png);
        // PIC returns width*height, here 3*2.
        Assert.Equal("3*2", item.GetFileInitValue(dir + "/p.png", "PIC"));

        // A minimal docx holds only word/document.xml. DOCX joins the text of its runs.
        using (var zip = ZipFile.Open(dir + "/d.docx", ZipArchiveMode.Create))
        using (var w = new StreamWriter(zip.CreateEntry("word/document.xml").Open()))
            w.Write("<w:document xmlns:w=\"urn:w\"><w:body><w:p><w:r><w:t>Hello </w:t></w:r><w:r><w:t>docx</w:t></w:r></w:p></w:body></w:document>");
        // Three entries remain: a.txt, p.png and d.docx.
        Assert.Equal("Hello docx", item.GetFileInitValue(dir + "/d.docx", "DOCX"));
        // The copy and the unzip folder are gone again.
        Assert.Equal(3, Directory.GetFileSystemEntries(dir).Length);
    }
}
