using System;

namespace Dralavia.Xml {
    /// <summary>
    /// Specifies the type of node.
    /// </summary>
    public enum XmlNodeType
    {
	    /// <summary>
	    /// None is zero, the value of default(XmlNodeType) and of any unset field of this type, so
	    /// it must stay zero. Every member has an explicit number matching System.Xml.XmlNodeType,
	    /// so a cast between the two enums lands on the member of the same name. Renumbering or
	    /// inserting members breaks that.
	    /// </summary>
	    None                  = 0,
	    /// <summary>
	    /// An element (for example, <c> &lt;item&gt; </c>).
	    /// </summary>
	    Element               = 1,
	    Attribute             = 2,
	    /// <summary>
	    /// The text content of a node.
	    /// </summary>
	    Text                  = 3,
	    /// <summary>
	    /// A CDATA section (for example, <c> &lt;![CDATA[my escaped text]]&gt; </c>).
	    /// </summary>
	    CDATA                 = 4,
	    EntityReference       = 5,
	    Entity                = 6,
	    /// <summary>
	    /// A processing instruction (for example, <c> &lt;?pi test?&gt; </c>).
	    /// </summary>
	    ProcessingInstruction = 7,
	    /// <summary>
	    /// A comment (for example, <c> &lt;!--my comment--&gt; </c>).
	    /// </summary>
	    Comment               = 8,
	    /// <summary>
	    /// A document object that, as the root of the document tree, provides access to the entire XML document.
	    /// </summary>
	    Document              = 9,
	    DocumentType          = 10,
	    DocumentFragment      = 11,
	    Notation              = 12,
	    /// <summary>
	    /// White space between markup.
	    /// </summary>
	    Whitespace            = 13,
	    /// <summary>
	    /// White space between markup in a mixed content model, or white space within the xml:space="preserve" scope.
	    /// </summary>
	    SignificantWhitespace = 14,
	    /// <summary>
	    /// An end element tag (for example, <c> &lt;/item&gt; </c>).
	    /// </summary>
	    EndElement            = 15,
	    /// <summary>
	    /// Returned when the reader reaches the end of an entity replacement.
	    /// </summary>
	    EndEntity             = 16,
	    /// <summary>
	    /// Returned when the reader parses the XML declaration (for example, <c> &lt;?xml version='1.0'?&gt; </c>).
	    /// </summary>
	    XmlDeclaration        = 17
    }
}
