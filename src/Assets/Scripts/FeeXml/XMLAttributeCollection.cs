/*
 * An attribute list that adds nothing to XmlNodeList.
 */
namespace Dralavia.Xml
{
    public
    class XmlAttributeCollection : XmlNodeList
    {
    }
}
