/*
 * Holds one node of an XML tree: a name, a text, a node type, child and attribute lists, and a
 * parent link. Children and attributes are created on first use, and AddChild, RemoveChild and
 * RemoveAll keep the children's parent links in step with the list. ToXmlString fills a
 * StringBuilder, and the base version writes only the given prefix.
 */
using UnityEngine;


using System;
using System.Collections.Generic;
using System.Text;

namespace Dralavia.Xml
{
    public
    class XmlNode
    {
        /// <summary>
        /// Name and text start empty rather than null.
        /// </summary>
        private string  m_Name = string.Empty;
        private string  m_Text = string.Empty;
        private XmlNodeType m_eType;
        private XmlNodeList m_Childs;
        private XmlAttributeCollection m_Attributes;
        /// <summary>
        /// Unlike children and attributes, this list is never created on demand and may be null.
        /// </summary>
        private XmlNodeList m_CData;
        private XmlNode m_ParentNode;

        public XmlNode(XmlNode _Parent, XmlNodeType _eType)
        {
            m_eType = _eType;
            m_ParentNode = _Parent;
        }

        public XmlNodeType NodeType
        {
            get { return m_eType; }
            set { m_eType = value; }
        }

        public string Name
        {
            get
            {
                return m_Name;
            }

            set
            {
                m_Name = value;
            }
        }

        public string Text
        {
            get
            {
                return m_Text;
            }

            set
            {
                m_Text = value;
            }
        }

        /// <summary>
        /// Shares its field with Text, so setting either one changes both.
        /// </summary>
        public string InnerText
        {
            get
            {
                return m_Text;
            }

            set
            {
                m_Text = value;
            }
        }

        public XmlNodeList ChildNodes
        {
            get
            {
                // Reading ChildNodes never gives null, but the setter can still store null.
                if (m_Childs == null)
                {
                    m_Childs = new XmlNodeList();
                }
                return m_Childs;
            }
            set
            {
                m_Childs = value;
            }
        }

        public XmlAttributeCollection Attributes
        {
            get
            {
                if (m_Attributes == null)
                {
                    m_Attributes = new XmlAttributeCollection();
                }

                return m_Attributes;
            }
            set
            {
                m_Attributes = value;
            }
        }

        public XmlNodeList CData
        {
            get
            {
                return m_CData;
            }
            set
            {
                m_CData = value;
            }
        }

        public XmlNode ParentNode
        {
            get
            {
                return m_ParentNode;
            }

            set
            {
                m_ParentNode = value;
            }
        }

        /// <summary>
        /// Only the new parent link is set; the node is not taken out of any other parent's list.
        /// </summary>
        public void AddChild(XmlNode _Node)
        {
            if (m_Childs == null)
            {
                m_Childs = new XmlNodeList();
            }
            m_Childs.Add(_Node);
            _Node.ParentNode = this;
        }
        public void AppendChild(XmlNode _Node)
        {
            AddChild(_Node);
        }

        /// <summary>
        /// Nulls and nodes whose type is not Attribute are ignored without an error, and an added
        /// attribute gets no parent link.
        /// </summary>
        public void AddAttribute(XmlNode _Attribute)
        {
            if (_Attribute != null && _Attribute.m_eType == XmlNodeType.Attribute)
            {
                if (m_Attributes == null)
                {
                    m_Attributes = new XmlAttributeCollection();
                }
                m_Attributes.Add(_Attribute);
            }
        }
        /// <summary>
        /// Needs the child list to exist, which happens after AddChild or a read of ChildNodes;
        /// otherwise m_Childs is null.
        /// </summary>
        public void RemoveChild(XmlNode _ChildNode)
        {
            m_Childs.Remove(_ChildNode);
            _ChildNode.ParentNode = null;
        }
        public void RemoveAll()
        {
            // Parent links are cleared before the list is emptied, so removed nodes no longer
            // point back here.
            for (int i=0; i<m_Childs.Count; ++i)
            {
                m_Childs[i].ParentNode = null;
            }

            m_Childs.Clear();
        }

        public virtual string ToXmlString()
        {
            StringBuilder sb = new StringBuilder();
            // The top-level call starts with an empty prefix.
            ToXmlString(string.Empty, sb);
            return sb.ToString();
        }

        public virtual void ToXmlString(string prefix, StringBuilder sb)
        {
            sb.Append(prefix);
        }
    }
}
