/*
 * Holds the tenant and client ids, read once in the constructor from the attributes of one XML
 * node; the properties only return them, so they never change afterwards.
 */
using System.Xml;

namespace Dradato.Commons.XML.Config
{
    /// <summary>
    /// The azure section of the settings: the tenant and application ids.
    /// </summary>
    public class AzureTenant
    {
        private string tenantId;
        private string clientId;

        public AzureTenant(XmlNode node)
        {
            // An absent attribute leaves its id null.
            if (node.Attributes["tenantId"] != null)
                tenantId = node.Attributes["tenantId"].Value;
            if (node.Attributes["clientId"] != null)
                clientId = node.Attributes["clientId"].Value;
        }

        public string TenantId
        {
            get { return tenantId; }
        }

        public string ClientId
        {
            get { return clientId; }
        }
    }
}
