using System;
using System.IO;
using System.Text;

namespace Dradato.Commons.XML
{
    /// <summary>
    /// Loads and saves snippet files under basePath, and assembles a document from a master file.
    /// </summary>
    public class XMLSnippetFactory
    {
        private string basePath;
        private IXmlDocSnippet currentSnippet;
        private string currentFile;

        public XMLSnippetFactory(string basepath)
        {
            this.basePath = basepath;
        }

        public T loadSnippet<T>(string file) where T : IXmlDocSnippet
        {
            this.currentFile = file;
            currentSnippet = Activator.CreateInstance<T>();

            // basePath is joined by plain concatenation, so it needs its trailing separator.
            currentSnippet.loadSnippet(basePath + currentFile);

            return (T)currentSnippet;
        }

        /// <summary>
        /// Saves the most recently loaded snippet and throws if none has been loaded.
        /// </summary>
        public void saveSnippet()
        {
            currentSnippet.saveSnippet(basePath + currentFile);
        }

        //Provides for completion of new content
        //filereplacers[,] ... string[,] for every file to be included listing the tag to be replaced followed by the respective filename (including path)
        //globalreplacers[,] ... string[,] for every tag to be replaced with a snippet of text (format = tag, value)
        public void buildXML(string masterfile, string destination, string[,] filereplacers, string[,] globalreplacers = null)
        {
            StringBuilder doccontent = new StringBuilder(File.ReadAllText(this.basePath + masterfile, System.Text.Encoding.UTF8));

            //Replace file snippets
            for (int i = 0; i < (filereplacers.GetLength(0)); i++) {
                // File snippets go in first, so global tags inside them are also replaced. The
                // reverse order would leave those tags in place.
                doccontent = doccontent.Replace(filereplacers[i, 0], File.ReadAllText(this.basePath + filereplacers[i, 1]));
            }

            //Replace tags with values global
            if (globalreplacers != null)
            {
                for (int i = 0; i < (globalreplacers.GetLength(0)); i++) {
                    doccontent = doccontent.Replace(globalreplacers[i, 0], globalreplacers[i, 1]);
                }
            }

            //Write output-file
            FileStream fs = File.Create(destination);
            // Passing true writes a UTF-8 byte order mark at the start of the file.
            byte[] temp = new UTF8Encoding(true).GetBytes(doccontent.ToString());
            fs.Write(temp, 0, temp.Length);

            fs.Flush();
            fs.Close();
        }
    }
}
