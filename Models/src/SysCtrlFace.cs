/*
 * Describes one on-screen control: its type, name, caption, position, size, font size, colors,
 * picture and tag. Visible and enabled are ints that default to 1, width and height also default
 * to 1 and font size to 10, while both colors start as default Color.
 */
using System.Drawing;

namespace Models
{
    public class SysCtrlFace
    {
        public int cId { get; set; }
        public string cType { get; set; } = "";
        public string cName { get; set; } = "";
        public string cCaption { get; set; } = "";
        public int cLeft { get; set; }
        public int cTop { get; set; }
        public int cWidth { get; set; } = 1;
        public int cHeight { get; set; } = 1;
        public int cFontSize { get; set; } = 10;
        public int cVisible { get; set; } = 1;
        public int cEnabled { get; set; } = 1;
        public Color cBackColor { get; set; }
        public Color cForeColor { get; set; }
        public string cPicture { get; set; } = "";
        public string cTag { get; set; } = "";
    }
}
