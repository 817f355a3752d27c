/*
 * List of nodes with stack helpers and a lookup by name. Pop removes and returns the last node, or
 * null when empty, and Push appends. GetNamedItem returns the first node with the given name, or
 * null.
 */
using UnityEngine;

using System.Collections.Generic;

namespace Dralavia.Xml
{
    public
    class XmlNodeList : List<XmlNode>
    {
        public XmlNodeList() :base()
        {
        }


        public XmlNode Pop()
        {
            if (Count > 0)
            {
                XmlNode lastNode = this[Count-1];
                RemoveAt(Count-1);

                return lastNode;
            }

            return null;
        }

        public void Push(XmlNode _Node)
        {
            this.Add(_Node);
        }

        public XmlNode GetNamedItem(string _Name)
        {
            for (int i=0; i<Count; ++i)
            {
                if (this[i].Name == _Name)
                {
                    return this[i];
                }
            }

            return null;
        }
    }
}
