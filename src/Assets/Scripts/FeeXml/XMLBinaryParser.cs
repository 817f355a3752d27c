using System.IO;

namespace Dralavia.Xml
{
    public
    class XmlBinaryParser
    {
        // An element: its name and its text, the count of its attributes (each a name and a value),
        // the count of its child elements (each in the same form).
        public static XmlNode ParseDocument(byte[] _Data)
        {
            using (BinaryReader reader = new BinaryReader(new MemoryStream(_Data)))
            {
                return ParseElement(reader, null);
            }
        }

        private static XmlElement ParseElement(BinaryReader _Reader, XmlNode _Parent)
        {
            XmlElement element = new XmlElement(_Parent);
            element.Name = _Reader.ReadString();
            element.Text = _Reader.ReadString();

            int attributes = _Reader.ReadInt32();
            for (int i = 0; i < attributes; i++)
            {
                XmlAttribute attr = new XmlAttribute(element);
                attr.Name = _Reader.ReadString();
                attr.Text = _Reader.ReadString();
                element.AddAttribute(attr);
            }

            int children = _Reader.ReadInt32();
            for (int i = 0; i < children; i++)
            {
                element.AddChild(ParseElement(_Reader, element));
            }

            return element;
        }
    }
}
