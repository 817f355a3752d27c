using System;
using System.Text;
using UnityEngine;
class Globals
{
    //scene Index
    public static int index = 0;

    //default Werte habe ich lieber drin für den fall, dass im Connector oder in der xml was schief geht...
    //Punktzahl der einzelen Barrels
    public static int easyPoints = 20;
    public static int middlePoints = 40;
    public static int hardPoints = 60;
    //playZeit
    public static float playTime = 120;
    //Sprache 
    public static string Language = string.Empty;
    //Barrel Geschwindigkeit
    public static float barrelSpeed = 1.5f;
    //Barrel Spawn Zeit
    public static float barrelSpawnTime = 1.3333f;

    /// <summary>
    /// Overwrites the defaults above, so it has to run before anything reads these values.
    /// </summary>
    public static void InitExternStaticDataValues(CStaticDataManager _manager)
    {
        //Globals:
        easyPoints = _manager.GetInt("easyPoints");
        middlePoints = _manager.GetInt("middlePoints");
        hardPoints = _manager.GetInt("hardPoints");

        int gespeicherteZeit = PlayerPrefs.GetInt("PlayTime");
        // Only the five lengths that HighScoreManager.GetGameID maps to a list are accepted. A
        // missing or other saved value falls back to the xml playTime.
        if (gespeicherteZeit == 60 || gespeicherteZeit == 90 || gespeicherteZeit == 120 || gespeicherteZeit == 150 || gespeicherteZeit == 180)
            playTime = gespeicherteZeit;
        else
            playTime = _manager.GetFloat("playTime");


        string gespeicherteSprache = PlayerPrefs.GetString("Language");
        // Any stored language other than de, en or es, or none at all, becomes "de".
        if (gespeicherteSprache == "de" || gespeicherteSprache == "en" || gespeicherteSprache == "es")
            Language = gespeicherteSprache;
        else
            Language = "de";

        barrelSpeed = _manager.GetFloat("barrelSpeed");
        barrelSpawnTime = _manager.GetFloat("barrelSpawnTime");
    }
}
