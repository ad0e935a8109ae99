/*
 * Loads a download-index file through the base parser. It reads the version, and an optional app
 * id and app key, from children of the root element. The constructor loads the document and parses
 * it. A parse failure is logged at error level and then rethrown to the caller.
 */
using System;
using System.Xml;

namespace Dradato.Commons.XML
{
    public class DownloadIndexXMLParser : AbstractXMLParser
    {
        private String version;
        private String appId;
        private String appKey;

        public DownloadIndexXMLParser(String Filename)
            : base(Filename)
        {
            loadDoc();
            try
            {
                parseNodes();
            }
            catch
            {
                Logging.ApplicationLogger.Instance.log(Logging.ApplicationLogger.DebugLevel.Error, "DownloadIndexXMLParser - Parsing downloadindex failed");
                // A bare throw keeps the original exception and its stack trace.
                throw;
            }
        }

        public String AppId
        {
            get
            {
                return appId;
            }
        }

        public String AppKey
        {
            get
            {
                return appKey;
            }
        }

        public override void parseNodes()
        {
            // The version child is required; appId and appKey stay null when their children are
            // absent.
            version = XmlDocument.DocumentElement.SelectSingleNode("version").InnerText;
            if (XmlDocument.DocumentElement.SelectSingleNode("appid") != null)
            {
                appId = XmlDocument.DocumentElement.SelectSingleNode("appid").InnerText;
            }
            if (XmlDocument.DocumentElement.SelectSingleNode("appkey") != null)
            {
                appKey = XmlDocument.DocumentElement.SelectSingleNode("appkey").InnerText;
            }
            // Closes the base reader once the values have been read.
            reader.Close();
        }

        public string getVersion()
        {
            return version;
        }
    }
}
