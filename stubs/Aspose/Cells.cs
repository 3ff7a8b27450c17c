// Stand-in for Aspose.Cells (not the real library): Workbook and Save through LibreOffice.
namespace Aspose.Cells
{
    public enum SaveFormat
    {
        Xlsx
    }

    public class Workbook
    {
        private readonly string fileName;

        public Workbook(string fileName)
        {
            this.fileName = fileName;
        }

        public void Save(string fileName, SaveFormat format)
        {
            LibreOffice.Convert(this.fileName, "xlsx", fileName);
        }
    }
}
