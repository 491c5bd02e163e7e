// Stand-in for the GemBox.Pdf library: only the members MyGemBox calls, handing the PDF work on
// to PDFsharp.
using System;
using PdfSharp.Pdf.IO;

namespace GemBox.Pdf
{
    public static class ComponentInfo
    {
        public static void SetLicense(string serialKey)
        {
        }
    }

    public class PdfDocument : IDisposable
    {
        private readonly PdfSharp.Pdf.PdfDocument document;

        public PdfDocument() : this(new PdfSharp.Pdf.PdfDocument())
        {
        }

        private PdfDocument(PdfSharp.Pdf.PdfDocument document)
        {
            this.document = document;
            Pages = new PdfPages(document);
        }

        public PdfPages Pages { get; }

        public static PdfDocument Load(string path)
        {
            return new PdfDocument(PdfReader.Open(path, PdfDocumentOpenMode.Import));
        }

        public void Save(string path)
        {
            document.Save(path);
        }

        public void Dispose()
        {
            document.Dispose();
        }
    }

    public class PdfPages
    {
        private readonly PdfSharp.Pdf.PdfDocument document;

        internal PdfPages(PdfSharp.Pdf.PdfDocument document)
        {
            this.document = document;
        }

        public PdfPages Kids => this;

        /// <summary>
        /// Appends a copy of every page of the given pages to this document.
        /// </summary>
        public void AddClone(PdfPages pages)
        {
            foreach (PdfSharp.Pdf.PdfPage page in pages.document.Pages)
            {
                document.AddPage(page);
            }
        }
    }
}
