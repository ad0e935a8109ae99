using System;
using System.Collections;
using Dradato.Commons.XML.Label;
using UnityEngine;

namespace Eco.XML
{
    /// <summary>
    /// The app's labels, read by Dradato's LabelXMLParser from the labels file in the streaming
    /// assets.
    /// </summary>
    public class EcoLabelXMLParser : LabelXMLParser
    {
        private static EcoLabelXMLParser instance;

        private EcoLabelXMLParser() : base(Application.streamingAssetsPath + "/labels.xml")
        {
        }

        public new static EcoLabelXMLParser Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new EcoLabelXMLParser();
                }
                return instance;
            }
        }

        /// <summary>
        /// The labels are read when the parser is made; this hands on once they are there.
        /// </summary>
        public IEnumerator loadAndParseDocAsync(Action whenDone)
        {
            yield return null;
            whenDone();
        }
    }
}
