// Stand-in for the Infragistics WinForms suite: only the members this project calls, built on standard Windows Forms.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.Packaging;
using System.Text;
using System.Xml;

namespace Infragistics.Win.UltraWinGrid.DocumentExport
{
    /// <summary>
    /// A minimal XPS package: a fixed document sequence with one fixed document, one fixed page
    /// per page of text, and a TrueType font of this machine embedded for the Glyphs.
    /// </summary>
    internal static class XpsWriter
    {
        private const string Ns = "http://schemas.microsoft.com/xps/2005/06";
        private const string FontPart = "/Resources/Font.ttf";

        public static void Write(List<List<DocumentText>> pages, string fileName)
        {
            string fontFile = FindFont();
            const double Scale = 96.0 / 72.0;   // XPS units are 1/96 inch; the layout is in points.

            using (Package package = Package.Open(fileName, FileMode.Create))
            {
                PackagePart font = package.CreatePart(new Uri(FontPart, UriKind.Relative), "application/vnd.ms-opentype");
                using (Stream target = font.GetStream())
                using (Stream source = File.OpenRead(fontFile))
                    source.CopyTo(target);

                StringBuilder document = new StringBuilder();
                for (int i = 0; i < pages.Count; i++)
                {
                    string pageName = "/Documents/1/Pages/" + (i + 1) + ".fpage";
                    PackagePart page = package.CreatePart(new Uri(pageName, UriKind.Relative), "application/vnd.ms-package.xps-fixedpage+xml");
                    page.CreateRelationship(new Uri(FontPart, UriKind.Relative), TargetMode.Internal, Ns + "/required-resource");
                    WriteXml(page, delegate(XmlWriter w)
                    {
                        w.WriteStartElement("FixedPage", Ns);
                        w.WriteAttributeString("Width", Number(DocumentText.PageWidth * Scale));
                        w.WriteAttributeString("Height", Number(DocumentText.PageHeight * Scale));
                        w.WriteAttributeString("xml", "lang", null, "und");
                        foreach (DocumentText text in pages[i])
                        {
                            w.WriteStartElement("Glyphs", Ns);
                            w.WriteAttributeString("Fill", "#FF000000");
                            w.WriteAttributeString("FontUri", FontPart);
                            w.WriteAttributeString("FontRenderingEmSize", Number(DocumentText.FontSize * Scale));
                            w.WriteAttributeString("OriginX", Number(text.X * Scale));
                            w.WriteAttributeString("OriginY", Number(text.Y * Scale));
                            if (text.Bold)
                                w.WriteAttributeString("StyleSimulations", "BoldSimulation");
                            w.WriteAttributeString("UnicodeString", (text.Text.StartsWith("{") ? "{}" : string.Empty) + Clean(text.Text));
                            w.WriteEndElement();
                        }
                        w.WriteEndElement();
                    });
                    document.Append(pageName).Append('\n');
                }

                PackagePart fixedDocument = package.CreatePart(new Uri("/Documents/1/FixedDocument.fdoc", UriKind.Relative), "application/vnd.ms-package.xps-fixeddocument+xml");
                WriteXml(fixedDocument, delegate(XmlWriter w)
                {
                    w.WriteStartElement("FixedDocument", Ns);
                    foreach (string pageName in document.ToString().Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries))
                    {
                        w.WriteStartElement("PageContent", Ns);
                        w.WriteAttributeString("Source", pageName);
                        w.WriteEndElement();
                    }
                    w.WriteEndElement();
                });

                PackagePart sequence = package.CreatePart(new Uri("/FixedDocumentSequence.fdseq", UriKind.Relative), "application/vnd.ms-package.xps-fixeddocumentsequence+xml");
                WriteXml(sequence, delegate(XmlWriter w)
                {
                    w.WriteStartElement("FixedDocumentSequence", Ns);
                    w.WriteStartElement("DocumentReference", Ns);
                    w.WriteAttributeString("Source", "/Documents/1/FixedDocument.fdoc");
                    w.WriteEndElement();
                    w.WriteEndElement();
                });
                package.CreateRelationship(sequence.Uri, TargetMode.Internal, Ns + "/fixedrepresentation");
            }
        }

        private static void WriteXml(PackagePart part, Action<XmlWriter> body)
        {
            XmlWriterSettings settings = new XmlWriterSettings();
            settings.Encoding = new UTF8Encoding(false);
            using (Stream stream = part.GetStream(FileMode.Create))
            using (XmlWriter w = XmlWriter.Create(stream, settings))
            {
                w.WriteStartDocument();
                body(w);
                w.WriteEndDocument();
            }
        }

        private static string Clean(string text)
        {
            StringBuilder sb = new StringBuilder(text.Length);
            foreach (char c in text)
                sb.Append(c < ' ' ? ' ' : c);
            return sb.ToString();
        }

        private static string Number(double value)
        {
            return value.ToString("0.##", CultureInfo.InvariantCulture);
        }

        /// <summary>A sans-serif TrueType font of this machine: the Windows fonts folder, then the usual Unix ones.</summary>
        private static string FindFont()
        {
            List<string> folders = new List<string>();
            string windowsFonts = Environment.GetFolderPath(Environment.SpecialFolder.Fonts);
            if (!string.IsNullOrEmpty(windowsFonts))
                folders.Add(windowsFonts);
            folders.Add("/usr/share/fonts");
            folders.Add("/usr/local/share/fonts");
            folders.Add("/Library/Fonts");

            string[] preferred = { "arial.ttf", "segoeui.ttf", "DejaVuSans.ttf", "LiberationSans-Regular.ttf" };
            string any = null;
            foreach (string folder in folders)
            {
                if (!Directory.Exists(folder))
                    continue;
                string[] files;
                try
                {
                    files = Directory.GetFiles(folder, "*.ttf", SearchOption.AllDirectories);
                }
                catch (UnauthorizedAccessException)
                {
                    continue;
                }
                foreach (string name in preferred)
                    foreach (string file in files)
                        if (string.Compare(Path.GetFileName(file), name, StringComparison.OrdinalIgnoreCase) == 0)
                            return file;
                if (any == null && files.Length > 0)
                    any = files[0];
            }
            if (any == null)
                throw new InvalidOperationException("No TrueType font was found to embed in the XPS document.");
            return any;
        }
    }
}
