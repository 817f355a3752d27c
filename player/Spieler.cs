/*
 * Each command line becomes frames of Host.Frame, with the mouse set through Host.SetInput onto a
 * named object's screen point, and the command's reply is written back. Schau and Finde build
 * their lists with the same Gelistet, so the #k numbers Schau prints are the ones Finde takes. The
 * loop ends when input runs out or Host.quit is set, and PlayerPrefs are saved only then.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

// The Unity player's part: starts the game at build index 0 and runs its frames on typed commands, one a line.
public static class Spieler
{
    /// <summary>
    /// Kept between commands, so key and wait frames still give the mouse position where the last
    /// click or drag left it.
    /// </summary>
    static Vector3 m_Maus;

    public static void Main(string[] args)
    {
        // Only an exact first argument "landscape" gives the 960x540 screen; any other argument,
        // or none, gives 540x960.
        Start(args.Length > 0 && args[0] == "landscape");
        string zeile;
        while (!Host.quit && (zeile = Console.ReadLine()) != null)
        {
            Console.Write(Befehl(zeile));
        }
        PlayerPrefs.Save();
    }

    public static void Start(bool quer)
    {
        Host.quit = false;
        Host.SetScreen(quer ? 960 : 540, quer ? 540 : 960);
        Host.SetDataPath(Path.Combine(AppContext.BaseDirectory, "Assets"));
        Szenen.Registriere();
        Host.LoadScene(0);
    }

    // look | click NAME | drag NAME TARGET | type TEXT | key return | wait SECONDS; NAME#k is the k-th of that name that look lists
    public static string Befehl(string zeile)
    {
        // Splits on single spaces, so "click  Start" with two spaces gives an empty teile[1], and
        // Finde's prefix match then accepts every name.
        string[] teile = zeile.Trim().Split(' ');
        try
        {
            switch (teile[0])
            {
                case "look":
                    return Schau();
                case "click":
                    // A click is two frames: one with the button down and held, then one with only
                    // up.
                    Maus(Finde(teile[1]), true, true, false);
                    Bild(false, false, true);
                    break;
                case "drag":
                    // Press on the source, three held frames over the target, then a release
                    // there: five frames in all.
                    Maus(Finde(teile[1]), true, true, false);
                    GameObject ziel = Finde(teile[2]);
                    for (int i = 0; i < 3; i++)
                    {
                        Maus(ziel, false, true, false);
                    }
                    Bild(false, false, true);
                    break;
                case "type":
                    // Sets the first InputField found to the rest of the line, so "type abc" gives
                    // "abc"; no frame runs, and with no InputField, First throws.
                    Object.FindObjectsOfType<InputField>().First().text = zeile.Trim().Substring(4).Trim();
                    break;
                case "key":
                    Bild(false, false, false, KeyCode.Return);
                    break;
                case "wait":
                    // Sixty frames per second of game time, rounded: "wait 0.5" runs 30 frames and
                    // "wait 0" none; the invariant culture makes the point the decimal mark.
                    for (int i = (int)Math.Round(float.Parse(teile[1], CultureInfo.InvariantCulture) * 60f); i > 0; i--)
                    {
                        Bild(false, false, false);
                    }
                    break;
                case "":
                    break;
                default:
                    return "unknown command: " + teile[0] + "\n";
            }
        }
        catch (Exception e)
        {
            // Any failure, such as a missing argument or a name that matches nothing, becomes a
            // one-line reply and the loop goes on.
            return e.Message + "\n";
        }
        return string.Empty;
    }

    static void Bild(bool down, bool held, bool up, KeyCode key = KeyCode.None)
    {
        if (Host.quit) return;
        Host.SetInput(m_Maus, down, held, up, key);
        Host.Frame();
    }

    static void Maus(GameObject ziel, bool down, bool held, bool up)
    {
        m_Maus = Camera.main.WorldToScreenPoint(ziel.transform.position);
        Bild(down, held, up);
    }

    static List<GameObject> Gelistet()
    {
        return Object.FindObjectsOfType<Transform>().Select(t => t.gameObject)
            .Where(go => go.GetComponent<BoxCollider>() != null || Inhalt(go) != null).ToList();
    }

    /// <summary>
    /// Text is checked before TextMesh, then InputField; an empty text still counts as content and
    /// keeps the object listed.
    /// </summary>
    static string Inhalt(GameObject go)
    {
        if (go.GetComponent<Text>() != null) return go.GetComponent<Text>().text;
        if (go.GetComponent<TextMesh>() != null) return go.GetComponent<TextMesh>().text;
        if (go.GetComponent<InputField>() != null) return go.GetComponent<InputField>().text;
        return null;
    }

    // NAME or NAME(Clone), else a name that begins with NAME; NAME#k the k-th in look's list, else the first that the mouse can reach
    static GameObject Finde(string name)
    {
        string[] teile = name.Split('#');
        List<GameObject> gelistet = Gelistet();
        List<GameObject> treffer = gelistet.Where(go => go.name == teile[0] || go.name == teile[0] + "(Clone)").ToList();
        if (treffer.Count == 0) treffer = gelistet.Where(go => go.name.StartsWith(teile[0])).ToList();
        // k counts from 1 within treffer, so "Fass_3#2" is the second match, which equals Schau's
        // number only when all matches share one name. Without #k, the first match hit by its own
        // ray wins, else the first match; a k of 0 or past the end gives null and throws below.
        GameObject ziel = teile.Length > 1 ? treffer.ElementAtOrDefault(int.Parse(teile[1]) - 1)
            : treffer.FirstOrDefault(Erreichbar) ?? treffer.FirstOrDefault();
        if (ziel == null) throw new ArgumentException("no active object " + name);
        return ziel;
    }

    /// <summary>
    /// True only when the ray through the object's screen point hits this object's own collider
    /// first; objects with text but no collider never pass.
    /// </summary>
    static bool Erreichbar(GameObject go)
    {
        RaycastHit hit;
        return Physics.Raycast(Camera.main.ScreenPointToRay(Camera.main.WorldToScreenPoint(go.transform.position)), out hit) && hit.transform.gameObject == go;
    }

    static string Schau()
    {
        StringBuilder sb = new StringBuilder("scene " + UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex + "\n");
        List<GameObject> alle = Gelistet();
        foreach (GameObject go in alle)
        {
            List<GameObject> gleich = alle.Where(g => g.name == go.name).ToList();
            // In portrait (540x960), with the camera at x and y 0 and orthographicSize 5, the
            // menu's Start button at (0, 1.5) gives x = (0/5.625 + 0.5)·540 = 270 and y = (1.5/10
            // + 0.5)·960 = 624.
            Vector3 p = Camera.main.WorldToScreenPoint(go.transform.position);
            sb.Append(go.name + (gleich.Count > 1 ? "#" + (gleich.IndexOf(go) + 1) : string.Empty) + " " + go.tag + " " + (int)p.x + "," + (int)p.y);
            if (go.GetComponent<BoxCollider>() != null && !go.GetComponent<BoxCollider>().enabled) sb.Append(" off");
            string inhalt = Inhalt(go);
            sb.Append(inhalt != null ? " \"" + inhalt + "\"\n" : "\n");
        }
        IEnumerable<string> toene = Object.FindObjectsOfType<AudioSource>().Where(a => a.isPlaying).Select(a => a.gameObject.name.Replace("(Clone)", string.Empty));
        return sb.Append("playing: " + string.Join(" ", toene) + "\n").ToString();
    }
}
