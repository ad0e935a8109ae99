namespace Dradato.Commons.XML.Common
{
    /// <summary>
    /// A file that a document names: its path and whether it is stored encrypted.
    /// </summary>
    public class ContentFile
    {
        private string src;
        private bool isEncrypted;

        public ContentFile(string src, bool isEncrypted)
        {
            this.src = src;
            this.isEncrypted = isEncrypted;
        }

        public string Src
        {
            get { return src; }
        }

        public bool IsEncrypted
        {
            get { return isEncrypted; }
        }
    }
}
