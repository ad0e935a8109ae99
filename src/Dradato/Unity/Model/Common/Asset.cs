/*
 * Holds one asset parsed from an XML node: its type, optional id, subtype, smid and visibility
 * flag, a locale-keyed map of content files, and at most one transform. Both constructors go
 * through init, and the copy constructor re-parses the source's node instead of copying fields.
 * Runtime state, the loaded GameObject and the loading flag, is assigned from outside and combined
 * by isReady. The apply methods forward to the transform, so callers check hasTransform first.
 */
using Dradato.Commons.XML;
using Dradato.Commons.XML.Common;
using System;
using System.Collections.Generic;
using System.Xml;
using UnityEngine;

namespace Dradato.Unity.Model.Common
{
    public class Asset : ITransformable
    {
        public const string NODE_NAME = "asset";

        private string id;
		private XmlNode mainNode;
		private AssetType type = AssetType.Unknown;

        private string creator;
        private string subType;
        private string smid;

        private TransformDefinition transform;
        private bool linkedVisibility = true;
        private Dictionary<string, ContentFile> files;

        private GameObject loadedGameObject;
        private bool isLoading;

        public Asset(XmlNode node, string creator = null)
        {
            init(node, creator);
        }

        /// <summary>
        /// Because the node is parsed again, a transform replaced through the setter and the
        /// LoadedGameObject and IsLoading values are not carried over to the clone.
        /// </summary>
        public Asset(Asset assetToClone)
        {
            init(assetToClone.MainNode, assetToClone.Creator);
        }

        public string Id
        {
            get { return id; }
        }

        public string Creator
        {
            get { return creator; }
        }

		public XmlNode MainNode
		{
		    get { return mainNode; }
		}

        public AssetType Type
		{
			get { return type; }
		}

        public string SubType
        {
            get { return subType; }
        }

        public string SMId
        {
            get { return smid; }
        }

        public TransformDefinition Transform
		{
			get { return transform; }
			set { transform = value; }
		}

        public bool LinkedVisibility
        {
            get { return linkedVisibility; }
        }

		public GameObject LoadedGameObject
		{
			get { return loadedGameObject; }
			set { loadedGameObject = value; }
		}

        public bool IsLoading
        {
            get { return isLoading; }
            set { isLoading = value; }
        }

        private void init(XmlNode node, string creator = null)
		{
            mainNode = node;
            // The type attribute is required: if it is missing, the null attribute makes .Value
            // throw, and a name that is not in AssetType throws ArgumentException. Matching
            // ignores case.
            type = (AssetType)Enum.Parse(typeof(AssetType), node.Attributes["type"].Value, true);
            this.creator = creator;
              
            // The files map is keyed by locale; getUrl and isEncrypted look up a locale in it,
            // while ToString reads only the "fallback" entry.
            files = AbstractXMLParser.parseLocalizedFiles(node);
            
            if (node.Attributes["id"] != null)
            {
                id = node.Attributes["id"].Value;
            }
            if (node.Attributes["subtype"] != null)
            {
                subType = node.Attributes["subtype"].Value;
            }
            if(node.Attributes["smid"] != null)
            {
                smid = node.Attributes["smid"].Value;
            }
            if (node.Attributes["linkedVisibility"] != null)
            {
                // bool.Parse accepts "true" or "false" in any case; any other text throws
                // FormatException.
                linkedVisibility = bool.Parse(node.Attributes["linkedVisibility"].Value);
            }
            
            // find child nodes
            for (var i = 0; i < node.ChildNodes.Count; i++)
            {
                var cn = node.ChildNodes.Item(i);

                // Only the first transform child is used, because the break ends the search.
                if (cn.Name.Equals(TransformDefinition.NODE_NAME))
                {
                    transform = new TransformDefinition(cn);
                    break; // ONLY ONE TRANSFORM POSSIBLE!
                }
            }
        }

        /// <summary>
        /// An asset is ready only when a GameObject has been assigned and no load is in progress.
        /// </summary>
        public bool isReady()
        {
            if (loadedGameObject == null)
            {
                return false;
            }

            if (isLoading)
            {
                return false;
            }

            return true;
        }

		public bool hasTransform()
		{
			if (transform == null)
			{
				return false;
			}

			return true;
		}

		/// <summary>
		/// Call this only when hasTransform() is true; otherwise transform is null and the call
		/// throws NullReferenceException. The same holds for the three methods below.
		/// </summary>
		public void applyTransform(GameObject gobj)
		{
			transform.applyTransform(gobj);
		}

		public void applyPosition(GameObject gobj)
		{
			transform.applyPosition(gobj);
		}

		public void applyRotation(GameObject gobj)
		{
			transform.applyRotation(gobj);
		}

		public void applyScale(GameObject gobj)
		{			
			transform.applyScale(gobj);
		}

        /// <summary>
        /// The path is prefixed with the creator and a slash when a creator is set, so creator
        /// "abc" and Src "models/a.obj" give "abc/models/a.obj". Which file entry is used for the
        /// given locale is decided by getLocalizedValue.
        /// </summary>
        public string getUrl(string locale = null)
        {
            string firstNodeName = string.Empty;

            if (creator != null)
            {
                firstNodeName = creator + "/";
            }

            return firstNodeName + AbstractXMLParser.getLocalizedValue(files, locale).Src;
        }

        public bool isEncrypted(string locale = null)
        {
            return AbstractXMLParser.getLocalizedValue(files, locale).IsEncrypted;
        }

        public override string ToString()
		{
			ContentFile cf = null;
            // This expects a "fallback" entry; TryGetValue leaves cf null when there is none, and
            // cf.Src then throws.
            files.TryGetValue("fallback", out cf);

			string val = type.ToString() + ", " + cf.Src;

			if (hasTransform())
			{
                val += ", " + transform.ToString();
			}

			return "Asset[ " + val + " ]";
		}
	}
}
