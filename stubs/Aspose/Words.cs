// Stand-in for Aspose.Words (not the real library): Document and Save through LibreOffice.
namespace Aspose.Words
{
    public enum SaveFormat
    {
        Docx
    }

    public class Document
    {
        private readonly string fileName;

        public Document(string fileName)
        {
            this.fileName = fileName;
        }

        public void Save(string fileName, SaveFormat format)
        {
            LibreOffice.Convert(this.fileName, "docx", fileName);
        }
    }
}
