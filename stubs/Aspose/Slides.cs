// Stand-in for Aspose.Slides (not the real library): Presentation and Save through LibreOffice.
namespace Aspose.Slides
{
    public class Presentation
    {
        private readonly string fileName;

        public Presentation(string fileName)
        {
            this.fileName = fileName;
        }

        public void Save(string fileName, Export.SaveFormat format)
        {
            LibreOffice.Convert(this.fileName, "pptx", fileName);
        }
    }
}

namespace Aspose.Slides.Export
{
    public enum SaveFormat
    {
        Pptx
    }
}
