/*
 * Loads localized texts from XML files into one static instance, indexed first by language code
 * and then by text id. It returns the text in the language that Globals.Language names. Each child
 * element of a text element is one language, named by its tag. Init replaces all data loaded
 * earlier.
 */
using System.Collections.Generic;
using Dralavia.Xml;

public class TextDataManager
{
    private static TextDataManager instance;
    //Sprache -> id -> Text
    private Dictionary<string, Dictionary<int, TextValue>> m_Texts = new Dictionary<string, Dictionary<int, TextValue>>();

    public static TextDataManager Instance
    {
        get
        {
            return instance;
        }
    }

    //<text id="1"><de>Bestenliste</de><en>Highscores</en><es>Récords</es></text>
    public static void Init(List<string> _Pathes)
    {
        instance = new TextDataManager();
        foreach (string path in _Pathes)
        {
            XmlDocument doc = new XmlDocument(path);
            foreach (XmlElement node in doc.GetElementsByTagName("text"))
            {
                TextValue value = new TextValue();
                // A missing id reads as an empty string, so int.Parse throws and loading stops.
                value.id = int.Parse(node.GetAttribute("id"));
                foreach (XmlNode language in node.ChildNodes)
                {
                    value.text = language.InnerText;
                    if (!instance.m_Texts.ContainsKey(language.Name))
                    {
                        instance.m_Texts[language.Name] = new Dictionary<int, TextValue>();
                    }
                    // A later element or file with the same id replaces the earlier text for that
                    // language.
                    instance.m_Texts[language.Name][value.id] = value;
                }
            }
        }
    }

    public string GetText(int _ID)
    {
        // Throws KeyNotFoundException when either the current language or the id is absent.
        return m_Texts[Globals.Language][_ID].text;
    }
}
