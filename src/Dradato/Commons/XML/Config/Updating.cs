/*
 * Reads update, server and proxy settings from an updating element and builds request URLs from
 * them. The constructor calls parseNodes. parseNodes requires four attributes on the element
 * itself, plus the server child and the proxy child. getRequest joins the parsed server fields
 * with the caller's version, language and token. The SessionId, AppKey, Server, AppId and Exporter
 * setters change only in-memory values. Their new values shape later getRequest results but are
 * never written back to the XML.
 */
using System.Xml;
using System;

namespace Dradato.Commons.XML.Config
{
    public class Updating : IXmlDoc
    {

        public const string NODE_NAME = "updating";

        /// <summary>
        /// getRequest has no branch for ADSiteCheck, so that request yields an empty string.
        /// </summary>
        public enum Request { ContentUpdate, ApplicationUpdate, KeyMap, RequestKeyMap, SCCM, ADSiteCheck };
        public enum DistributionType { Dev, Live };

        private XmlNode xmlNode;

        private bool autoCheckForUpdates;
        private bool autoUpdate;

        private bool applicationUpdateEnabled;

        private string appKey;
        /// <summary>
        /// Used as the token of ContentUpdate, ApplicationUpdate and RequestKeyMap URLs until
        /// SessionId is assigned.
        /// </summary>
        private string sessionId = "NoSessionId";

        /// <summary>
        /// Never read from XML; only the property sets it.
        /// </summary>
        private bool noConnection = false;

        private DistributionType distType;
        private string updateServer;
        private string appId;
        private string exporter;

        private bool isProxyEnabled;
        private bool useOSProxy;
        private string proxyHost;
        /// <summary>
        /// proxyHost stays null and proxyPort stays 0 when useOSProxy is true, because both are
        /// read only in the branch below.
        /// </summary>
        private int proxyPort;
        private bool proxyNeedsAuthorization;
        private string proxyUser;

        public Updating(XmlNode node)
        {
            xmlNode = node;
            parseNodes();
        }

        public XmlNode XmlNode
        {
            get
            {
               return xmlNode;  
            }
        }

        public bool AutoCheckForUpdates
        {
            get
            {
                return autoCheckForUpdates;
            }
        }

        public bool AutoUpdate
        {
            get
            {
                return autoUpdate;
            }
        }

        public bool ApplicationUpdateEnabled
        {
            get
            {
                return applicationUpdateEnabled;
            }
        }

        public string AppKey
        {
            get
            {
                return appKey;
            }
            set
            {
                appKey = value;
            }
        }

        public string SessionId
        {
            get
            {
                return sessionId;
            }
            set
            {
                sessionId = value;
            }
        }

        public bool NoConnection
        {
            get
            {
                return noConnection;
            }
            set
            {
                noConnection = value;
            }
        }

        public DistributionType DistType
        {
            get
            {
                return distType;
            }
        }

        public string Server
        {
            get
            {
                return updateServer;
            }
            set
            {
                updateServer = value;
            }
        }

        public string AppId
        {
            get
            {
                return appId;
            }
            set
            {
                appId = value;
            }
        }

        public string Exporter
        {
            get
            {
                return exporter;
            }
            set
            {
                exporter = value;
            }
        }

        public bool IsProxyEnabled
        {
            get
            {
                return isProxyEnabled;
            }
        }

        public bool UseOSProxy
        {
            get
            {
                return useOSProxy;
            }
        }

        public string ProxyHost
        {
            get
            {
                return proxyHost;
            }
        }

        public int ProxyPort
        {
            get
            {
                return proxyPort;
            }
        }

        public bool ProxyNeedsAuthorization
        {
            get
            {
                return proxyNeedsAuthorization;
            }
        }

        public string ProxyUser
        {
            get
            {
                return proxyUser;
            }
        }

        public void parseNodes()
        {
            // <updating autoCheckForUpdates="true" autoUpdate="true" applicationUpdateEnabled="false" appKey="">
            autoCheckForUpdates = Boolean.Parse(xmlNode.Attributes["autoCheckForUpdates"].Value);
            autoUpdate = Boolean.Parse(xmlNode.Attributes["autoUpdate"].Value);
            applicationUpdateEnabled = Boolean.Parse(xmlNode.Attributes["applicationUpdateEnabled"].Value);
            appKey = xmlNode.Attributes["appKey"].Value;

            XmlNode serverNode = xmlNode.SelectSingleNode("server");
            // Parsed ignoring case, so "live" gives Live; getRequest lowercases the name again for
            // the URL path.
            distType = (DistributionType)Enum.Parse(typeof(DistributionType), serverNode.Attributes["distributionType"].Value, true);
            updateServer = serverNode.Attributes["serverUrl"].Value;
            appId = serverNode.Attributes["appId"].Value;
            exporter = serverNode.Attributes["exporter"].Value;

            XmlNode proxyNode = xmlNode.SelectSingleNode("proxy");
            isProxyEnabled = Boolean.Parse(proxyNode.Attributes["proxyEnabled"].Value);
            useOSProxy = Boolean.Parse(proxyNode.Attributes["useOSProxy"].Value);
            // An explicit host and port are read only when the OS proxy is not used.
            if (!useOSProxy)
            {
                proxyHost = proxyNode.Attributes["host"].Value;
                // Parsed with the current culture; non-numeric text throws FormatException.
                proxyPort = Int32.Parse(proxyNode.Attributes["port"].Value);
            }
            proxyNeedsAuthorization = Boolean.Parse(proxyNode.Attributes["needsAuthorization"].Value);
            // The user attribute is required even when needsAuthorization is false.
            proxyUser = proxyNode.Attributes["user"].Value;
        }

        /// <summary>
        /// Each branch tests its own request value, so exactly one applies, or none. With none,
        /// String.Empty is returned. The default langcode "en" satisfies the two-character read
        /// done by the content and key-map branches.
        /// </summary>
        public String getRequest(Request request, String version, String langcode = "en", String token = "", String contentLocationServer = "", String sccmPackageID = "")
        {
            String requestString = String.Empty;
            if (request == Request.ContentUpdate)
            {
                // Uses only the first two characters of langcode: "de_DE" gives "de", and one
                // shorter than two characters throws IndexOutOfRangeException. For example, server
                // S, Live, appId A, exporter E, version 1.2 and session X give
                // "S/api/v1/requestupdate/live?appid=A&exporter=E&langcode=de&version=1.2&token=X".
                requestString = updateServer + @"/api/v1/requestupdate/" + distType.ToString().ToLower() + @"?appid=" + appId + @"&exporter=" + exporter + @"&langcode=" + langcode[0] + langcode[1] + @"&version=" + version + @"&token=" + sessionId;
            }
            if (request == Request.ApplicationUpdate)
            {
                // Unlike the content branch, this passes the whole langcode and the appKey instead
                // of appId and exporter.
                requestString = updateServer + @"/software/" + distType.ToString().ToLower() + @"/requestupdate?version=" + version + @"&appkey=" + appKey + @"&langcode=" + langcode + @"&token=" + sessionId;
            }
            if (request == Request.KeyMap)
            {
                // The only branch that sends the caller's token parameter instead of sessionId.
                requestString = updateServer + @"/api/v1/recryptkeymap/" + distType.ToString().ToLower() + @"?appid=" + appId + @"&exporter=" + exporter + @"&langcode=" + langcode[0] + langcode[1] + @"&version=" + version + @"&token=" + token;
            } 
            if (request == Request.RequestKeyMap)
            {
                requestString = updateServer + @"/api/v1/requestkeymap/" + distType.ToString().ToLower() + @"?appid=" + appId + @"&exporter=" + exporter + @"&langcode=" + langcode[0] + langcode[1] + @"&version=" + version + @"&token=" + sessionId;
            }
            if (request == Request.SCCM)
            {
                // Ignores updateServer and distType; the URL comes only from the two SCCM
                // parameters with a fixed http scheme.
                requestString = @"http://"+ contentLocationServer + "/SMS_DP_SMSPKG$/" + sccmPackageID;
            }
            return requestString;
        }

        public void cleanUp()
        {
            // Only releases the node; parsed values stay readable.
            xmlNode = null;
        }

    }
}
