using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// The engine is one static world: each test starts the game anew on empty PlayerPrefs.
static class Welt
{
    /// <summary>
    /// The process id in the name keeps separate test processes apart from each other's prefs.
    /// </summary>
    public static readonly string Prefs = Path.Combine(Path.GetTempPath(), "fassl-wurf-tests-" + Environment.ProcessId);

    public static void Neu(bool quer = false)
    {
        // The file is deleted before it is set as the prefs path, so every test starts on empty
        // PlayerPrefs.
        File.Delete(Prefs);
        Host.SetPrefsPath(Prefs);
        // Highscores, mute and time scale are static and outlive a test; the fixed seed makes
        // barrels arrive in the same order each run.
        HighScoreManager.Instance.ClearAllHighscores();
        AudioManager.Instance.muted = false;
        Time.timeScale = 1f;
        UnityEngine.Random.InitState(7);
        Spieler.Start(quer);
    }

    public static string Tu(params string[] befehle)
    {
        string ausgabe = string.Empty;
        foreach (string befehl in befehle)
        {
            ausgabe += Spieler.Befehl(befehl);
        }
        return ausgabe;
    }

    // the line of look that names this object
    public static string Zeile(string name)
    {
        // The trailing space keeps "Time" from matching "Time90"; gives null when no line matches.
        return Tu("look").Split('\n').FirstOrDefault(z => z.StartsWith(name + " "));
    }

    // waits until a barrel of that class rides the belt and gives its name for drag
    public static string Fass(string nummer)
    {
        // 40 tries of 0.25 s give a barrel up to 10 s of game time to arrive.
        for (int i = 0; i < 40; i++)
        {
            // Only a free barrel near the belt's middle (x between -2 and 2) is taken.
            Barrel fass = Object.FindObjectsOfType<Barrel>().FirstOrDefault(b => b.m_Number == nummer && b.m_NotInContainer && b.transform.position.x > -2f && b.transform.position.x < 2f);
            // The suffix is the 1-based index among objects of the same name, as drag expects.
            if (fass != null) return fass.name + "#" + (Object.FindObjectsOfType<Barrel>().Where(b => b.name == fass.name).ToList().IndexOf(fass) + 1);
            Tu("wait 0.25");
        }
        throw new Exception("no barrel " + nummer);
    }
}
