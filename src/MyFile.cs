/*
 * Describes one file in a list, checked by default, with its name taken from the given path and
 * the other text fields left empty.
 */
using System.IO;

namespace MegaPart
{
    public class MyFile
    {
        public int Index { get; set; }
        public bool Checked { get; set; }
        public string Icon { get; set; }

        public string Name { get; set; }
        public string Path { get; set; }

        public string Name1 { get; set; }
        public string Path1 { get; set; }
        public string Type1 { get; set; }

        public MyFile(string filePath)
        {
            Checked = true;
            Icon = "";
            // GetFileName keeps only the part after the last directory separator, so "docs\\a.pdf"
            // gives "a.pdf".
            Name = System.IO.Path.GetFileName(filePath);
            Path = filePath;

            Type1 = "";
            Name1 = "";
            Path1 = "";
        }
    }
}
