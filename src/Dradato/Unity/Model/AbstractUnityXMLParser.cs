/*
 * Extends the shared XML parser with helpers that turn XML attributes into Unity Vector3 and Color
 * values, which the model classes such as TransformDefinition and UIFont call statically.
 * Constructing any subclass assigns the base parser's static ROOT_NODE and VERSION values, so
 * every parser instance shares them after the first construction.
 */
using Dradato.Commons.XML;
using System;
using System.Globalization;
using System.Xml;
using UnityEngine;

namespace Dradato.Unity.Model
{
    public abstract class AbstractUnityXMLParser : AbstractXMLParser
    {
        public AbstractUnityXMLParser(string filename) : base(filename)
        {
            // These are static fields, so they are set on every construction and apply to all
            // parser instances, not only this one.
            AbstractXMLParser.ROOT_NODE = "SevenTouch4U";
            AbstractXMLParser.VERSION = "1.0.0";
        }

        

        /// <summary>
        /// Returns null unless all three of x, y and z are present. Values are read with a dot
        /// decimal, whatever the current culture.
        /// </summary>
        public static Vector3? parseVector3(XmlNode node)
        {
            if (node.Attributes["x"] == null || node.Attributes["y"] == null || node.Attributes["z"] == null)
            {
                return null;
            }

            return new Vector3(Single.Parse(node.Attributes["x"].Value, CultureInfo.InvariantCulture), Single.Parse(node.Attributes["y"].Value, CultureInfo.InvariantCulture), Single.Parse(node.Attributes["z"].Value, CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// Reads the "color" attribute as hex, with any "#" or "0x" removed, and returns null if
        /// the attribute is missing. An 8-digit string is read as AARRGGBB and anything else as
        /// RRGGBB with alpha 255, so "#80FF0000" gives alpha 128 and red 255.
        /// </summary>
        public static Color? parseColorAttribute(XmlNode node)
        {
            if (node.Attributes["color"] == null)
            {
                return null;
            }

            string colorString = node.Attributes["color"].Value;
            colorString = colorString.Replace("#", string.Empty).Replace("0x", string.Empty);
            
            byte alpha = 0xFF;
            int offHex = 0;

            // Only a length of exactly 8 reads an alpha byte first; a string shorter than 6 digits
            // makes Substring throw.
            if (colorString.Length == 8)
            {
                alpha = byte.Parse(colorString.Substring(offHex, 2), System.Globalization.NumberStyles.HexNumber);
                offHex += 2;
            }

            byte red = byte.Parse(colorString.Substring(offHex, 2), System.Globalization.NumberStyles.HexNumber);
            byte green = byte.Parse(colorString.Substring(offHex + 2, 2), System.Globalization.NumberStyles.HexNumber);
            byte blue = byte.Parse(colorString.Substring(offHex + 4, 2), System.Globalization.NumberStyles.HexNumber);

            // The Color32 to Color conversion divides each byte by 255, so 128 becomes about
            // 0.502.
            return (Color)new Color32(red, green, blue, alpha);
        }
    }
}
