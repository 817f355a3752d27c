/*
 * A node of type CDATA attached to the given parent.
 */
namespace Dralavia.Xml
{
    public
    class XmlCData : XmlNode
    {
        public XmlCData(XmlNode _Parent)
            : base(_Parent, XmlNodeType.CDATA)
        {

        }
    }
}
