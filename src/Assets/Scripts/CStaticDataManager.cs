/*
 * Loads named game constants from one or more XML files into a single static instance and returns
 * them by name as int or float. Instance stays null until Init runs, and each Init call replaces
 * the whole table. Every value element becomes a CGlobalValue keyed by its name attribute. It
 * keeps its raw text, plus an int or float parsed when its type attribute asks for one.
 */
using System.Collections.Generic;
using System.Globalization;
using Dralavia.Xml;

public class CStaticDataManager
{
    private static CStaticDataManager instance;
    private Dictionary<string, CGlobalValue> m_Values = new Dictionary<string, CGlobalValue>();

    public static CStaticDataManager Instance
    {
        get
        {
            return instance;
        }
    }

    //<value name="easyPoints" type="int">20</value>
    public static void Init(List<string> _Pathes)
    {
        // A fresh instance on each call drops every value loaded before.
        instance = new CStaticDataManager();
        foreach (string path in _Pathes)
        {
            XmlDocument doc = new XmlDocument(path);
            foreach (XmlElement node in doc.GetElementsByTagName("value"))
            {
                CGlobalValue value = new CGlobalValue();
                // The id is the table size before insertion; a repeated name overwrites its entry
                // without growing the count, so a later name can get the same id.
                value.id = instance.m_Values.Count;
                value.name = node.GetAttribute("name");
                value.valueString = node.InnerText;
                switch (node.GetAttribute("type"))
                {
                    case "int":
                        value.type = typeof(int);
                        // Invariant culture parses the text the same way whatever the current
                        // culture is; an int is copied into valueFloat so GetFloat works on it
                        // too.
                        value.valueInt = int.Parse(value.valueString, CultureInfo.InvariantCulture);
                        value.valueFloat = value.valueInt;
                        break;
                    case "float":
                        value.type = typeof(float);
                        value.valueFloat = float.Parse(value.valueString, CultureInfo.InvariantCulture);
                        break;
                    // Any other or missing type keeps only valueString.
                    default:
                        value.type = typeof(string);
                        break;
                }
                instance.m_Values[value.name] = value;
            }
        }
    }

    public int GetInt(string _Name)
    {
        return GetValue(_Name).valueInt;
    }

    public float GetFloat(string _Name)
    {
        return GetValue(_Name).valueFloat;
    }

    /// <summary>
    /// Throws a KeyNotFoundException whose message carries the missing name.
    /// </summary>
    private CGlobalValue GetValue(string _Name)
    {
        CGlobalValue value;
        if (!m_Values.TryGetValue(_Name, out value))
        {
            throw new KeyNotFoundException("CStaticDataManager: no value named " + _Name);
        }
        return value;
    }
}
