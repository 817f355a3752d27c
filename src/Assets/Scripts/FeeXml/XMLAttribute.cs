/*
 * Writes an attribute as prefix, name and quoted value, escaping ampersands first so the entities
 * added later are not escaped twice.
 */
using System.Text;

namespace Dralavia.Xml
{
    public
    class XmlAttribute : XmlNode
    {
        public XmlAttribute(XmlNode _Parent)
            : base(_Parent, XmlNodeType.Attribute)
        {

        }

        public override void ToXmlString(string prefix, StringBuilder sb)
        {
            sb.Append(prefix + Name + "=\"" + Text.Replace("&", "&amp;").Replace("\"", "&quot;").Replace(">", "&gt;").Replace("<", "&lt;") + "\"");
        }
    }
}
