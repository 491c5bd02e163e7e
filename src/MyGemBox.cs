/*
 * Merges PDF files with GemBox.Pdf, appending the pages of each input in list order to a new
 * document and saving it to the target path. It returns a list that holds only that path.
 */
using GemBox.Pdf;
using System.Collections.Generic;
using System.IO;

namespace MegaPart
{
    public static class MyGemBox
    {
        public static List<string> MergePdf(List<string> list, string filePath)
        {
            List<string> fileNames = new List<string>();

            ComponentInfo.SetLicense("YOUR-GEMBOX-PDF-LICENSE-KEY");

            using (PdfDocument output = new PdfDocument())
            {
                foreach (string file in list)
                {
                    using (PdfDocument input = PdfDocument.Load(file))
                    {
                        // The pages are cloned into the output so that they remain there after the
                        // input document is disposed at the end of this using block.
                        output.Pages.Kids.AddClone(input.Pages);
                    }
                }

                if (File.Exists(filePath))
                    File.Delete(filePath);

                output.Save(filePath);
                fileNames.Add(filePath);
            }
            return fileNames;
        }
    }
}
