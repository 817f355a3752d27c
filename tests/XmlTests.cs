/*
 * Checks the XML library in three areas. It parses text containing entities, comments, CDATA and
 * empty elements, then writes it back escaped. It loads the binary form both plain and
 * LZF-compressed. It also tests the comparer that orders elements by the inner text of their first
 * child.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Dralavia.Xml;
using Xunit;

public class XmlTests
{
    [Fact]
    public void TextDocumentIsParsedReadAndWrittenBack()
    {
        XmlDocument doc = new XmlDocument();
        // The declaration and both comments must be skipped, so that root is the document element
        // and the first item is the first match.
        doc.LoadXml("<?xml version=\"1.0\"?>\n<!-- Kopf -->\n<root name=\"a &amp; b\">\n  <!-- innen -->\n  <item id=\"1\">Tom &amp; Jerry &lt;3 &gt; &quot;x&quot;</item>\n"
            + "  <item id=\"2\"><sub>tief</sub></item>\n  <data><![CDATA[<roh> & mehr]]></data>\n  <leer/>\n</root>");
        XmlElement root = doc.DocumentElement;
        Assert.Equal("a & b", root.GetAttribute("name"));
        Assert.Equal(2, root.GetChildElements("item").Count);
        XmlElement item = (XmlElement)doc.GetElementsByTagName("item")[0];
        Assert.Equal("1", item.GetAttribute("id"));
        Assert.Equal("Tom & Jerry <3 > \"x\"", item.InnerText);
        Assert.Equal("tief", doc.GetElementsByTagName("sub").Single().InnerText);
        Assert.Equal("<roh> & mehr", doc.GetElementsByTagName("data").Single().CData.Single().Text);
        // A missing attribute reads as an empty string, not null.
        Assert.Equal(string.Empty, item.GetAttribute("fehlt"));
        string xml = root.ToXmlString();
        Assert.Contains("<root name=\"a &amp; b\">", xml);
        Assert.Contains("<item id=\"1\">Tom &amp; Jerry &lt;3 &gt; &quot;x&quot;</item>", xml);
        // An empty element read from text is written with a space before the slash, while the one
        // built in code below is written without it.
        Assert.Contains("<leer />", xml);
        XmlElement neu = doc.CreateElement("neu");
        XmlAttribute attr = doc.CreateAttribute("k");
        attr.Text = "\"v\"";
        neu.AddAttribute(attr);
        Assert.Equal("<neu k=\"&quot;v&quot;\"/>", neu.ToXmlString());
    }

    /// <summary>
    /// Builds the form ParseDocument reads, each string length-prefixed by BinaryWriter. It is a
    /// list element with attribute n=2 and two item children: the first has twelve x and no
    /// attributes, the second has id=7.
    /// </summary>
    static byte[] Binaer()
    {
        MemoryStream stream = new MemoryStream();
        BinaryWriter w = new BinaryWriter(stream);
        w.Write("list"); w.Write(string.Empty); w.Write(1); w.Write("n"); w.Write("2"); w.Write(2);
        // Twelve equal bytes give the compressed stream below a run to copy.
        w.Write("item"); w.Write("xxxxxxxxxxxx"); w.Write(0); w.Write(0);
        w.Write("item"); w.Write("y"); w.Write(1); w.Write("id"); w.Write("7"); w.Write(0);
        return stream.ToArray();
    }

    static void Lese(XmlDocument doc)
    {
        Assert.Equal("2", doc.DocumentElement.GetAttribute("n"));
        XmlNodeList items = doc.GetElementsByTagName("item");
        Assert.Equal("xxxxxxxxxxxx", items[0].InnerText);
        Assert.Equal("7", ((XmlElement)items[1]).GetAttribute("id"));
    }

    [Fact]
    public void BinaryAndLzfCompressedDocumentsLoad()
    {
        byte[] daten = Binaer();
        XmlDocument doc = new XmlDocument();
        doc.LoadBinary(daten, false);
        Lese(doc);

        // literal runs up to the first x, then 11 x copied from one back (overlapping), then the rest as literals
        int x = Array.IndexOf(daten, (byte)'x');
        // The stream begins with the uncompressed length as four bytes in machine order, followed
        // by the LZF blocks.
        List<byte> lzf = new List<byte>(BitConverter.GetBytes(daten.Length));
        // Literal blocks carry at most 32 bytes, with control n-1, up to and including the first
        // x. Here x is 24, so one block with control 24 carries bytes 0 to 24.
        for (int i = 0; i <= x; i += 32)
        {
            int n = Math.Min(32, x + 1 - i);
            lzf.Add((byte)(n - 1));
            lzf.AddRange(daten.Skip(i).Take(n));
        }
        // Control 7<<5 sets length 7, and the next byte adds 2 to make 9. So 9 + 2 = 11 bytes are
        // copied from offset 0, one back, each repeating the x just written.
        lzf.AddRange(new byte[] { 7 << 5, 11 - 9, 0 });
        // One literal block then carries the rest, daten.Length minus the x + 12 bytes already
        // produced; its control byte is that count minus one.
        lzf.Add((byte)(daten.Length - x - 13));
        lzf.AddRange(daten.Skip(x + 12));
        doc = new XmlDocument();
        // true makes LoadBinary decompress first, and both loads must read back the same values.
        doc.LoadBinary(lzf.ToArray(), true);
        Lese(doc);
    }

    static XmlElement Knoten(string xml)
    {
        XmlDocument doc = new XmlDocument();
        doc.LoadXml(xml);
        return doc.DocumentElement;
    }

    [Fact]
    public void SortByFirstChildInnerTextOnNumbersWordsAndLanguageNodes()
    {
        // Numeric texts compare as numbers, so 10 sorts after 9, while words compare as text.
        Assert.True(XmlElement.SortByFirstChildInnerText(Knoten("<a>10</a>"), Knoten("<a>9</a>")) > 0);
        Assert.True(XmlElement.SortByFirstChildInnerText(Knoten("<a>Apfel</a>"), Knoten("<a>Birne</a>")) < 0);
        // Only the first child's text decides, so de Affe sorts before Zebra and the en texts are
        // ignored.
        List<XmlNode> namen = new List<XmlNode> { Knoten("<name><de>Zebra</de><en>Apple</en></name>"), Knoten("<name><de>Affe</de><en>Zoo</en></name>") };
        namen.Sort(XmlElement.SortByFirstChildInnerText);
        Assert.Equal("Affe", namen[0].ChildNodes[0].InnerText);
    }
}
