/*
 * Turns XML text into an XmlNode tree in a single left-to-right character scan. ParseDocument
 * skips comments, declarations and closing tags at the top level and hands each opening < to
 * ParseNode. ParseNode builds one XmlElement, recurses for child elements, collects CDATA sections
 * and decodes &amp; &quot; &gt; &lt; in text. It returns the index where the caller resumes.
 * Attribute text is gathered raw during the scan and split into name/value pairs by AddAttributes
 * when the element ends. Only the first top-level element is returned.
 */
using UnityEngine;

using System;


namespace Dralavia.Xml
{
    public
    class XmlParser
    {
        public XmlParser()
        {

        }

        /// <summary>
        /// Single-character tokens, compared against the current, previous, next and next-but-one
        /// characters.
        /// </summary>
        static char     LT = '<';
        static char     GT = '>';
        static char     SPACE = ' ';
        static char     QUOTE = '"';
        static char     SLASH = '/';
        static char     QMARK = '?';
        static char     EQUALS = '=';
        static char     EXCLAMATION = '!';
        static char     DASH = '-';
        static char     SQL = '[';
        static char     SQR = ']';
        static char     AMP = '&';

        /// <summary>
        /// CDATA opener. After matching &lt;![ itself, ParseNode compares characters 3 to 8 of this
        /// string.
        /// </summary>
        static string   CDATA = "<![CDATA[";

        /// <summary>
        /// Entity names without the leading &amp;. Only their first two letters are compared, and
        /// the full length is skipped on a match.
        /// </summary>
        static string   ESCAPE_AMP = "amp;";
        static string   ESCAPE_GT = "gt;";
        static string   ESCAPE_LT = "lt;";
        static string   ESCAPE_QUOT = "quot;";

        public static XmlNode ParseDocument(ref string _Content)
        {
            // Scratch parent that collects top-level elements; it is not returned itself.
            XmlNode tmp = new XmlNode(null,XmlNodeType.None);

            bool inComment = false;

            for (int i=0; i<_Content.Length; i++)
            {
                char cC = _Content[i];

                // '~' stands for a neighbour beyond either end of the text, so the lookahead tests
                // never index out of range.
                char cN = '~'; // Empty char aka null
                char cN2 = '~';
                char cP = '~';

                if (i + 1 < _Content.Length)
                {
                    cN = _Content[i + 1];
                }

                if (i + 2 < _Content.Length)
                {
                    cN2 = _Content[i + 2];
                }

                if (i > 0)
                {
                    cP = _Content[i - 1];
                }

                #region PARSE TOP-LEVEL NODES
                if (inComment)
                {
                    // A comment ends at the first > that follows a -, so --> closes it.
                    if (cC == GT && cP == DASH)
                    {
                        inComment = false;
                    }
                }
                else
                {
                    // <! followed by - starts a comment.
                    if (cC == LT && cN == EXCLAMATION && cN2 == DASH)
                    {
                        inComment = true;
                    }                
                    else if (cC == LT && cN!=SLASH && cN!=QMARK)
                    {
                        // ParseNode returns the index of the element's last >, and the loop's i++
                        // moves past it.
                        i = ParseNode(ref _Content, i + 1, tmp); // Starts with the first index in node aka <nodename
                    }
                }
                #endregion
            }

            // Returns null when the text contains no element.
            if (tmp.ChildNodes.Count > 0)
            {
                return tmp.ChildNodes[0];
            }
            return null;
        }



        /// <summary>
        /// Parses one element whose name starts at _Idx, just after the &lt;. The element is
        /// attached to _RootNode straight away, and the index of its final &gt; is returned so the
        /// caller continues after it.
        /// </summary>
        public static int ParseNode(ref string _Content, int _Idx, XmlNode _RootNode)
        {
            XmlNode newNode = new XmlElement(_RootNode);

            // Add root node to parent's childnode
            _RootNode.AddChild(newNode);

            // Scan state: inLeftBracket while reading the tag name, inAttributes from the first
            // space up to >, then neither while reading content. inComment and inCData suspend the
            // normal handling.
            bool inLeftBracket = true;
            bool inAttributes = false;
            bool inComment = false;
            bool inCData = false;

            // attrInsides collects the opening tag's raw attribute text. content collects text
            // found directly in this element, including text on both sides of child elements.
            string attrInsides = string.Empty;
            string content = string.Empty;

            // CDATA nodes get newNode as their parent and are gathered here. The list is stored on
            // newNode when its closing tag is reached.
            XmlNodeList cDataList = null;
            XmlNode cDataNode = null;

            int i = _Idx;
            for(;i<_Content.Length;i++)
            {
                char cC = _Content[i];

                char cN = '~'; // Empty char aka null
                char cN2 = '~';
                char cP = '~';

                if (i + 1 < _Content.Length)
                {
                    cN = _Content[i + 1];
                }

                if (i + 2 < _Content.Length)
                {
                    cN2 = _Content[i + 2];
                }

                if (i > 0)
                {
                    cP = _Content[i - 1];
                }

                if (inComment)
                {
                    if (cC == GT && cP == DASH)
                    {
                        inComment = false;
                    }
                }
                               
                else if (cC==LT && cN==EXCLAMATION && cN2==DASH)
                {
                    inComment = true;
                }
                else if (inCData)
                {
                    // On ]]> i moves to the > and the finished section is appended to the list.
                    // Any other character goes into the section's text unchanged, with no entity
                    // decoding.
                    if (cC == SQR && cN == SQR && cN2 == GT) // ]]>
                    {
                        inCData = false;
                        i += 2; // Go for >
                        if (cDataList == null)
                        {
                            cDataList = new XmlNodeList();
                        }
                        cDataList.Add(cDataNode);
                    }
                    else
                    {
                        cDataNode.Text += cC;
                    }
                }
                else if (cC == LT && cN == EXCLAMATION && cN2 == SQL // <![
                        && _Content.Length-i>=CDATA.Length && _Content[i+3] == CDATA[3]
                        && _Content[i + 4] == CDATA[4]
                        && _Content[i + 5] == CDATA[5]
                        && _Content[i + 6] == CDATA[6]
                        && _Content[i + 7] == CDATA[7]
                        && _Content[i + 8] == CDATA[8])
                {
                    inCData = true;
                    // i now sits on the final [ of the opener, so the loop's i++ starts the
                    // section's text on the next character.
                    i += 8; // Go to [, other characters are skipped by the parser
                    cDataNode = new XmlCData(newNode);
                }
                else
                {
                    // After the call i is on the child's final >, but cC and cN still describe the
                    // <. The remaining checks in this pass therefore do nothing, and the loop
                    // resumes after the child.
                    if (cC == LT && cN != SLASH && cN != QMARK) // Childnode
                    {
                        i = ParseNode(ref _Content, i + 1, newNode);
                    }

                    // Attributes are parsed now because no closing tag follows; the returned i + 1
                    // is the index of the >.
                    if (cC == SLASH && cN == GT) // Reached end a single node's end delimiter /> so it ends
                    {
                        newNode.Attributes = AddAttributes(ref attrInsides, newNode);

                        // Next char is behind >
                        return i + 1;
                    }

                    // The first space ends the tag name, and everything from it up to > is
                    // attribute text.
                    if (cC == SPACE && inLeftBracket)
                    {
                        inLeftBracket = false;
                        inAttributes = true;
                    }
                    // A > ends the opening tag, so content collection starts with the next
                    // character.
                    if (cC == GT) // End of node, except /> for single nodes
                    {
                        inLeftBracket = false;
                        inAttributes = false;
                    }


                    // Example: for <item id="3"> the characters i, t, e and m build Name, because
                    // _Idx already points past the <.
                    if (inLeftBracket)
                    {
                        newNode.Name += cC;
                    }

                    if (!inAttributes && !inLeftBracket)
                    {

                        // On a known entity, i skips the entity name and continue keeps the &
                        // itself out of content. Example: at &gt; cN is g and cN2 is t, so > is
                        // added and i advances by 3 to the ;.
                        if (cC == AMP)
                        {
                            if (cN == ESCAPE_AMP[0] && cN2 == ESCAPE_AMP[1])
                            {
                                content += '&';
                                i += ESCAPE_AMP.Length;
                                continue;
                            }
                            else if (cN == ESCAPE_QUOT[0] && cN2 == ESCAPE_QUOT[1])
                            {
                                content += '\"';
                                i += ESCAPE_QUOT.Length;
                                continue;
                            }
                            else if (cN == ESCAPE_GT[0] && cN2 == ESCAPE_GT[1])
                            {
                                content += '>';
                                i += ESCAPE_GT.Length;
                                continue;
                            }
                            else if (cN == ESCAPE_LT[0] && cN2 == ESCAPE_LT[1])
                            {
                                content += '<';
                                i += ESCAPE_LT.Length;
                                continue;
                            }
                        }
                        else
                        {
                            // < and > are tag delimiters and are never stored as content.
                            if (cC != GT && cC != LT)
                            {
                                content += cC;
                            }
                        }

                        if (cC == LT && cN == EXCLAMATION && cN2 == DASH)
                        {
                            inComment = true;
                            continue;
                        }
                    }

                    // attrInsides receives everything from the space after the name up to, but not
                    // including, the > or />.
                    if (inAttributes)
                    {
                        attrInsides += cC;
                    }

                    // </ here is this element's own closing tag, because child elements were
                    // consumed by the recursive call. i is moved to its >.
                    if (cC == LT && cN == SLASH)
                    {
                        // Go to next > aka start of following closing tag
                        while (_Content[++i] != GT);

                        // Text made only of spaces, tabs and line breaks counts as empty, so
                        // indentation between child elements does not become Text.
                        bool hasText = false;
                        for (int ii = 0; ii < content.Length; ++ii)
                        {
                            char iC = content[ii];

                            if (iC == '\t' || iC == '\r' || iC == '\n' || iC == SPACE)
                            {

                            }
                            else
                            {
                                hasText = true;
                                break;
                            }
                        }

                        if (hasText)
                        {
                            newNode.Text = content.Replace("&amp;", "&");
                        }
                        else
                        {
                            newNode.Text = string.Empty;
                        }

                        newNode.Attributes = AddAttributes(ref attrInsides, newNode);

                        newNode.CData = cDataList;

                        // Returns the index of the closing tag's >, which the caller's loop steps
                        // past.
                        return i;
                    }
                }
            }


            // Reached only when the text ends before a closing tag. The node keeps whatever name
            // and attributes were gathered, and i equals the text length.
            newNode.Attributes = AddAttributes(ref attrInsides, newNode);

            return i;
        }

        /// <summary>
        /// Splits raw attribute text such as  a="x" b="y" into XmlAttribute nodes whose parent is
        /// _Parent. When none are found it returns null, not an empty collection.
        /// </summary>
        private static XmlAttributeCollection AddAttributes(ref string _Attributes, XmlNode _Parent)
        {
            // Alternates between reading a name and reading a quoted value; spaces before a name
            // are skipped.
            bool attrName = true;
            bool attrValue = false;

            bool started_attrName = false;
            bool started_attrValue = false;

            string tmpName = string.Empty;
            string tmpValue = string.Empty;

            XmlAttributeCollection Attributes = null;

            for (int i=0; i<_Attributes.Length; i++)
            {
                char cC = _Attributes[i];
                char cN = '~'; // Empty char aka null
                char cN2 = '~';

                if (i + 1 < _Attributes.Length)
                {
                    cN = _Attributes[i + 1];
                }

                if (i + 2 < _Attributes.Length)
                {
                    cN2 = _Attributes[i + 2];
                }

                if (attrName)
                {

                    if (cC != ' ' && !started_attrName)
                    {
                        started_attrName = true;
                    }

                    if (started_attrName)
                    {
                        // A space or = ends the name, and characters up to the opening quote are
                        // then ignored. Example: for id = "3" the space ends id, the = is skipped,
                        // and the value starts after the first quote.
                        if (started_attrName && cC != SPACE && cC != EQUALS)
                        {
                            tmpName += cC;
                        }
                        else
                        {
                            attrName = false;
                            started_attrName = false;
                            attrValue = true;

                            continue;
                        }
                    }
                }

                if (attrValue)
                {

                    // The closing quote stores the pair and resets to read the next name. A
                    // literal quote inside a value has to be written as &quot;.
                    if (cC == QUOTE && started_attrValue)
                    {
                        started_attrValue = false;

                        attrValue = false;
                        attrName = true;
                        started_attrName = false;

                        if (Attributes == null)
                        {
                            Attributes = new XmlAttributeCollection();
                        }

                        XmlNode attr = new XmlAttribute(_Parent);
                        attr.Name = tmpName;
                        attr.Text = tmpValue;
                        Attributes.Add(attr);

                        tmpName = string.Empty;
                        tmpValue = string.Empty;
                    }
                    else if (cC == QUOTE && !started_attrValue)
                    {
                        started_attrValue = true;
                    }
                    else if (started_attrValue)
                    {

                        // Decoding works as in element content, but without continue: i jumps to
                        // the ; and the & itself is not added.
                        if (cC == AMP)
                        {
                            if (cN == ESCAPE_AMP[0] && cN2 == ESCAPE_AMP[1])
                            {
                                tmpValue += '&';
                                i += ESCAPE_AMP.Length;
                            }
                            else if (cN == ESCAPE_QUOT[0] && cN2 == ESCAPE_QUOT[1])
                            {
                                tmpValue += '\"';
                                i += ESCAPE_QUOT.Length;
                            }
                            else if (cN == ESCAPE_GT[0] && cN2 == ESCAPE_GT[1])
                            {
                                tmpValue += '>';
                                i += ESCAPE_GT.Length;
                            }
                            else if (cN == ESCAPE_LT[0] && cN2 == ESCAPE_LT[1])
                            {
                                tmpValue += '<';
                                i += ESCAPE_LT.Length;
                            }
                        }
                        else
                        {
                            tmpValue += cC;
                        }
                    }
                }
            }

            return Attributes;
        }
    }
}
