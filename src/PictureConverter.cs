using System.Drawing;
using System.Windows.Forms;

namespace MegaPart
{
    /// <summary>
    /// Turns the host's thumbnail picture into an Image, through AxHost's protected converter.
    /// </summary>
    public class PictureConverter : AxHost
    {
        private PictureConverter() : base("00000000-0000-0000-0000-000000000000")
        {
        }

        public static Image PictureFromIPicture(object picture)
        {
            return GetPictureFromIPicture(picture);
        }
    }
}
