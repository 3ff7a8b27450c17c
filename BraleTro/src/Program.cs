/*
 * Converts one legacy Office file named on the command line into its OpenXML form, saved beside
 * it, after printing a waiting banner and the current time. The last three letters of the path
 * choose the Words, Cells or Slides library, and any other ending exits without writing anything.
 */
using System;

using Aspose.Cells;
using Aspose.Words;
using Aspose.Slides;

namespace BraleTro
{
    class Program
    {
        static void Main(string[] args)
        {
            Console.WriteLine();
            Console.WriteLine();
            Console.WriteLine("  蓝鹰考试系统正在评分，请稍安勿躁！");
            Console.WriteLine();
            Console.WriteLine("  " + DateTime.Now.ToString());

            if (args == null || args.Length == 0)
                return;

            // Lowercasing makes the extension test case-insensitive, and also lowercases the
            // output path.
            string fileIn = args[0].Trim().ToLower();

            // Shorter input cannot hold a name, a dot and a three-letter extension.
            if (fileIn.Length < 5)
                return;

            string Ext = fileIn.Substring(fileIn.Length - 3);

            // Drops the dot and extension, so "report.doc" becomes "report_asp.docx"; this assumes
            // the extension has exactly three letters.
            string fileOut = fileIn.Substring(0, fileIn.Length - 4) + "_asp." + Ext + "x";

            if (Ext == "doc")
            {
                Aspose.Words.Document doc = new Aspose.Words.Document(fileIn);

                doc.Save(fileOut, Aspose.Words.SaveFormat.Docx);

                return;
            }

            if (Ext == "xls")
            {
                Workbook wb = new Workbook(fileIn);

                wb.Save(fileOut, Aspose.Cells.SaveFormat.Xlsx);

                return;
            }

            if (Ext == "ppt")
            {
                Presentation ppt = new Presentation(fileIn);

                ppt.Save(fileOut, Aspose.Slides.Export.SaveFormat.Pptx);

                return;
            }
        }
    }
}
