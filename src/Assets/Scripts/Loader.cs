/*
 * Startup object: Awake applies frame and background settings, restores the mute flag, picks scene
 * 4 for landscape or 1 for portrait, starts music and loads that scene. Start loads the XML data
 * into CStaticDataManager, Globals and TextDataManager, shows any exception in the debug text,
 * then destroys itself.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Loader : MonoBehaviour
{
    public Text debug;

    void Awake()
    {
        Application.runInBackground = true;
        Application.targetFrameRate = 60;
        if (PlayerPrefs.HasKey("mute"))
        {
            AudioManager.Instance.muted = bool.Parse(PlayerPrefs.GetString("mute", "false"));
        }
        bool isLandscape = Camera.main.aspect > 1;
        Globals.index = isLandscape ? 4 : 1;
        AudioManager.Instance.Play("msc_faesser_v2");

        SceneManager.LoadScene(Globals.index);
        // Keeps this object alive across the scene change so Start can finish loading data before
        // Destroy removes it.
        DontDestroyOnLoad(this);

        Screen.autorotateToLandscapeLeft  = isLandscape;
        Screen.autorotateToLandscapeRight = isLandscape;
        Screen.autorotateToPortrait = !isLandscape;
        Screen.autorotateToPortrait = !isLandscape;
    }

    void Start()
    {
        try
        {
            //xml:
            //TextData:
            List<string> XmlPathes = new List<string>();
            XmlPathes.Add("Assets/Resources/Globals.xml");
            CStaticDataManager.Init(XmlPathes);
            Globals.InitExternStaticDataValues(CStaticDataManager.Instance);

            XmlPathes = new List<string>();
            XmlPathes.Add("Assets/Resources/text.xml");
            TextDataManager.Init(XmlPathes);
        }
        catch (Exception e)
        {
            debug.text = e.ToString();
        }

        Destroy(this.gameObject);
    }
}
