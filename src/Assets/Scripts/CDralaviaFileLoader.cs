/*
 * One shared instance turns asset paths into Resources.Load names, keeping the folder and dropping
 * the extension, and returns the result cast to T, or null; TrimXMLText strips a leading byte
 * order mark, then surrounding whitespace.
 */
using System.IO;
using UnityEngine;

public class CDralaviaFileLoader
{
    public enum LoadMode { Resources };

    private static CDralaviaFileLoader instance = new CDralaviaFileLoader();

    public static CDralaviaFileLoader Instance
    {
        get
        {
            return instance;
        }
    }

    // "Assets/Resources/NAME.xml" is loaded as Resources.Load("NAME")
    public T LoadFile<T>(LoadMode _Mode, string _Path, System.Type _Type) where T : Object
    {
        string name = _Path.Replace("Assets/Resources/", string.Empty);
        name = Path.Combine(Path.GetDirectoryName(name), Path.GetFileNameWithoutExtension(name)).Replace('\\', '/');
        return Resources.Load(name, _Type) as T;
    }

    public static string TrimXMLText(string _Text)
    {
        return _Text.TrimStart('\uFEFF').Trim();
    }
}
