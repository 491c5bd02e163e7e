// Stand-in for the image converter bundled beside the add-in (ImageMagick\magick.exe): reads the
// ImageMagick-style arguments MyCad.ExportToImage passes (-density N [-monochrome] ... type:"in.pdf"
// "out.ext") and hands the PDF-to-image work on to poppler-utils' pdftoppm. pdftoppm writes PNG,
// JPEG and TIFF itself; BMP is converted from its PNG with System.Drawing.
using System;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;

public static class Magick
{
    public static int Main(string[] args)
    {
        string density = "72";
        string input = null;
        string output = Unix(args[args.Length - 1]);
        bool mono = false;
        for (int i = 0; i < args.Length - 1; i++)
        {
            if (args[i] == "-density")
                density = args[++i];
            else if (args[i] == "-monochrome")
                mono = true;
            else if (!args[i].StartsWith("-") && args[i].Contains(":"))
                input = Unix(args[i].Substring(args[i].IndexOf(':') + 1));
        }

        string ext = Path.GetExtension(output).ToLowerInvariant();
        string type = ext == ".jpg" || ext == ".jpeg" ? "jpeg" : ext == ".tif" || ext == ".tiff" ? "tiff" : "png";
        string written = Path.ChangeExtension(output, type == "jpeg" ? ".jpg" : type == "tiff" ? ".tif" : ".png");
        string colour = mono ? (type == "jpeg" ? " -gray" : " -mono") : "";

        var start = new ProcessStartInfo("pdftoppm", $"-{type}{colour} -r {density} -singlefile \"{input}\" \"{Path.ChangeExtension(written, null)}\"");
        start.UseShellExecute = false;
        using (var process = Process.Start(start))
        {
            process.WaitForExit();
            if (process.ExitCode != 0)
                return process.ExitCode;
        }

        if (ext == ".bmp")
        {
            using (var image = Image.FromFile(written))
                image.Save(output, ImageFormat.Bmp);
            File.Delete(written);
        }
        else if (written != output)
        {
            File.Delete(output);
            File.Move(written, output);
        }
        return 0;
    }

    // pdftoppm does not map Windows separators, so they become '/' where '/' is the separator.
    private static string Unix(string path)
    {
        return Path.DirectorySeparatorChar == '/' ? path.Replace('\\', '/') : path;
    }
}
