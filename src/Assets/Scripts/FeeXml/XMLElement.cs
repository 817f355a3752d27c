/*
 * Adds element-level operations to XmlNode: recursive and direct-child lookup by tag name, and
 * attribute lookup that falls back to an empty string. It also writes the element and its subtree
 * as indented XML text. Its comparer orders nodes numerically when both texts parse as numbers,
 * and by string comparison otherwise.
 */
using UnityEngine;

using System;
using System.Collections.Generic;
using System.Text;

namespace Dralavia.Xml
{
    public
    class XmlElement : XmlNode
    {
        public XmlElement(XmlNode _Parent)
            : base(_Parent, XmlNodeType.Element)
        {

        }
        /// <summary>
        /// Depth-first search in document order. Each matching child is added before the matches
        /// found beneath it, and the element itself is never included.
        /// </summary>
        public XmlNodeList GetElementsByTagName(string _Name)
        {
            XmlNodeList nodes = new XmlNodeList();

            foreach (XmlNode node in ChildNodes)
            {
                if (node.Name == _Name)
                {
                    nodes.Add(node);
                }

                nodes.AddRange(((XmlElement)node).GetElementsByTagName(_Name));
            }

            return nodes;
        }

        /// <summary>
        /// Looks only at direct children, unlike the recursive GetElementsByTagName.
        /// </summary>
        public XmlNodeList GetChildElements(string _Name)
        {
            XmlNodeList nodes = new XmlNodeList();

            foreach (XmlNode node in ChildNodes)
            {
                if (node.Name == _Name)
                {
                    nodes.Add(node);
                }
            }

            return nodes;
        }

        /// <summary>
        /// Returns an empty string both when the attribute is missing and when its text is empty.
        /// </summary>
        public string GetAttribute(string _Name)
        {
            if (Attributes != null)
            {
                XmlNode attr = Attributes.GetNamedItem(_Name);
                if (attr != null)
                {
                    return attr.InnerText;
                }
            }

            return string.Empty;
        }

        /// <summary>
        /// Writes one of three forms. With no attributes, children or inner text it writes &lt;name
        /// /&gt;. With attributes but no children or text it writes &lt;name attrs/&gt;. Otherwise
        /// it writes the open tag, then either each child on its own line indented two more spaces
        /// or the escaped Text, then the closing tag.
        /// </summary>
        public override void ToXmlString(string prefix, StringBuilder sb)
        {
            if (Attributes.Count == 0 && ChildNodes.Count == 0)
            {
                if (InnerText == string.Empty)
                {
                    sb.Append(prefix + "<" + Name + " />");
                    return;
                }
                    
            }
            else if (Attributes.Count > 0 && ChildNodes.Count == 0 && InnerText == string.Empty)
            {
                sb.Append(prefix + "<" + Name);
                foreach (XmlAttribute attr in Attributes)
                {
                    attr.ToXmlString(" ", sb);
                }
                sb.Append("/>");
                return;
            }

            sb.Append(prefix + "<" + Name);
            foreach (XmlAttribute attr in Attributes)
            {
                attr.ToXmlString(" ", sb);
            }
            sb.Append(">");

            if (ChildNodes.Count != 0)
            {
                sb.Append("\r\n");

                foreach (XmlNode node in ChildNodes)
                {
                    node.ToXmlString(prefix + "  ", sb);
                    sb.Append("\r\n");
                }

                sb.Append(prefix);
            }
            else
            {
                if (Text == string.Empty)
                {
                    sb.Append("\r\n" + prefix);
                }
                else
                {
                    // Example: text a<b & c becomes a&lt;b &amp; c. The & is replaced first, so
                    // the ampersands added by the later replacements are not escaped again.
                    sb.Append(Text.Replace("&", "&amp;").Replace("\"", "&quot;").Replace(">", "&gt;").Replace("<", "&lt;"));
                }
            }

            sb.Append("</" + Name + ">");
        }

        public static int SortByFirstChildInnerText(XmlNode _l, XmlNode _r)
		{
			// use firstchild for language-nodes: <name><de>xx
			if (_l.ChildNodes.Count > 0 && _r.ChildNodes.Count > 0 && _l.ChildNodes[0] != null && _r.ChildNodes[0] != null)
			{
				_l = _l.ChildNodes[0];
				_r = _r.ChildNodes[0];
			}
			
			double lval = 0.0f;
			double rval = 0.0f;
			
			bool bNumeric = true;

			try
			{
				lval = System.Convert.ToDouble(_l.InnerText);
			}
			catch (Exception) {bNumeric = false;}

			if (bNumeric)
			{
				try
				{
					rval = System.Convert.ToDouble(_r.InnerText);
				}
				catch (Exception) {bNumeric = false;}
			}

			if (bNumeric)
			{
				if (lval < rval)
				{
					return -1;
				}
				else if (lval > rval)
				{
					return 1;
				}
				return 0;
			}
			return string.Compare(_l.InnerText, _r.InnerText);
		}
    }
}
