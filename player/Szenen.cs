/*
 * Registriere puts one builder per build index into Host.buildSettings and makes the shared assets
 * once inside Host.Build; each builder runs later, whenever Host.LoadScene picks its index. A
 * builder makes a MainCamera, then hands each script its objects by setting the script's fields
 * directly. Portrait and landscape share one builder and differ only in w, the horizontal spread.
 * Neu, Schrift and Knopf make a tagged object at a local position, add a Text to it, or make a
 * clickable sprite with a collider and ButtonImage.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

// The build settings and the assets of the game, as the Unity editor keeps them: each scene made in code with the
// objects that the scripts look up, blank sprites for art. 0 the Loader, 1-3 portrait, 4-6 landscape.
public static class Szenen
{
    /// <summary>
    /// Each name becomes a GameObject with an AudioSource, registered as "Audio/" plus the name.
    /// </summary>
    static readonly string[] m_Sounds = { "msc_faesser_v2", "sfx_time_pressure", "sfx_timeup", "sfx_newHighscore", "sfx_buttonclick",
                                          "sfx_barrelclick", "sfx_insert", "sfx_failsound", "sfx_containerClear" };

    public static void Registriere()
    {
        Host.buildSettings[0] = Loader;
        for (int i = 0; i < 2; i++)
        {
            // quer is declared inside the loop so each lambda keeps its own value; capturing the
            // shared loop variable i would see 2 when a scene loads, and every index would build
            // portrait. i = 0 fills 1 to 3, i = 1 fills 4 to 6.
            bool quer = i == 1;
            Host.buildSettings[1 + 3 * i] = () => Menue(quer);
            Host.buildSettings[2 + 3 * i] = () => Runde(quer);
            Host.buildSettings[3 + 3 * i] = () => Bestenliste(quer);
        }
        // RegisterAsset takes these objects out of the scene objects, so they get no Awake or
        // OnEnable and LoadScene does not destroy them.
        Host.Build(Assets);
    }

    static void Assets()
    {
        foreach (string sound in m_Sounds)
        {
            GameObject clip = new GameObject(sound);
            clip.AddComponent<AudioSource>();
            Host.RegisterAsset("Audio/" + sound, clip);
        }
        foreach (string teil in new[] { "Number", "Name", "Points" })
        {
            // Offsets -15, 0 and 15 put number, name and points side by side; under Bestenliste's
            // List transform, scaled to 0.1, 15 units are 1.5 world units.
            Text eintrag = Schrift("HighscoreEntry" + teil, null, teil == "Number" ? -15f : teil == "Name" ? 0f : 15f, 0f);
            Host.RegisterAsset("Prefabs/HighscoreEntry" + teil, eintrag.gameObject);
        }
        Host.RegisterAsset("sprites_fass_fx", new Sprite(), new Sprite(), new Sprite(), new Sprite());
        Host.RegisterAsset("sprites_fass_fx_257", new Sprite(), new Sprite(), new Sprite(), new Sprite());

        GameObject container = Neu("Container", null, 0f, 0f, 0f, "Container");
        // Scale 1/6 shrinks everything below it: the 9.6 x 12 collider covers 1.6 x 2 world units.
        container.transform.localScale = new Vector3(1f / 6f, 1f / 6f, 1f);
        container.AddComponent<SpriteRenderer>();
        container.AddComponent<BoxCollider>().size = new Vector3(9.6f, 12f, 0.2f);
        // Eight slots in two columns (x -2.4 or 2.4 by parity) and four rows, y = 4.5 - 3·(i/2)
        // with integer division: slot 5 is (2.4, -1.5), that is 0.4 and -0.25 in world units.
        container.AddComponent<Container>().m_LocalPositions = Enumerable.Range(0, 8).Select(i => new Vector3(i % 2 == 0 ? -2.4f : 2.4f, 4.5f - 3f * (i / 2), 1f)).ToArray();
        Host.RegisterAsset("Prefabs/Container", container);

        // Lagerklassen: 3 und 5.1B rot, 3 und 6.1A gelb, 5.1B und 8A gelb, 6.1A und 8A erlaubt
        Host.RegisterAsset("Prefabs/Barrels",
            Fass("3", 20, new[] { "5.1B" }, new[] { "6.1A" }),
            Fass("5.1B", 40, new[] { "3" }, new[] { "8A" }),
            Fass("6.1A", 60, new string[0], new[] { "3" }),
            Fass("8A", 40, new string[0], new[] { "5.1B" }));
    }

    /// <summary>
    /// rot and gelb name other barrels by their m_Number, the green list is always empty, and
    /// punkte becomes m_Point. The four prefabs share the path Prefabs/Barrels, and Runde's spawner
    /// gets them through LoadAll in that order.
    /// </summary>
    static GameObject Fass(string nummer, int punkte, string[] rot, string[] gelb)
    {
        // Copies are named Fass_NUMBER(Clone), which Finde accepts for the plain name, while a
        // bare prefix like Fass_ matches every class.
        GameObject fass = Neu("Fass_" + nummer, null, 0f, 0f, 0f, "Barrel");
        fass.AddComponent<SpriteRenderer>();
        fass.AddComponent<BoxCollider>().size = new Vector3(0.8f, 0.8f, 0.2f);
        Barrel barrel = fass.AddComponent<Barrel>();
        barrel.m_Number = nummer;
        barrel.m_Point = punkte;
        barrel.m_RedCombinations = rot;
        barrel.m_YellowCombinations = gelb;
        barrel.m_GreenCombinations = new string[0];
        fass.AddComponent<BarrelMovement>();
        fass.AddComponent<YellowBarrelAnim>().enabled = false;
        GameObject canvas = Neu("Canvas", fass.transform, 0f, 0f);
        canvas.AddComponent<Canvas>();
        // Gives the barrel a listed child named Number whose text is the class number, so Schau
        // shows it.
        Schrift("Number", canvas.transform, 0f, 0f).text = nummer;
        return fass;
    }

    /// <summary>
    /// The parent is set before localPosition, so the position counts from the parent; with no
    /// parent it is the world position.
    /// </summary>
    static GameObject Neu(string name, Transform parent, float x, float y, float z = 0f, string tag = "Untagged")
    {
        GameObject go = new GameObject(name);
        go.tag = tag;
        go.transform.parent = parent;
        go.transform.localPosition = new Vector3(x, y, z);
        return go;
    }

    /// <summary>
    /// A positive textID adds a LoadXmlText with that ID; with 0 the text is left for code to fill.
    /// </summary>
    static Text Schrift(string name, Transform parent, float x, float y, int textID = 0)
    {
        Text text = Neu(name, parent, x, y).AddComponent<Text>();
        if (textID > 0)
        {
            text.gameObject.AddComponent<LoadXmlText>().m_textID = textID;
        }
        return text;
    }

    /// <summary>
    /// Each button gets blank normal and pressed sprites and a breite x 0.6 collider for picking. A
    /// positive textID puts a Text and LoadXmlText on the button itself, so Schau shows the label
    /// with it.
    /// </summary>
    static ButtonImage Knopf(string name, Transform parent, float x, float y, string tag, int textID = 0, float breite = 1.6f)
    {
        GameObject knopf = Neu(name, parent, x, y, 0f, tag);
        knopf.AddComponent<SpriteRenderer>().sprite = new Sprite();
        knopf.AddComponent<BoxCollider>().size = new Vector3(breite, 0.6f, 0.2f);
        if (textID > 0)
        {
            knopf.AddComponent<Text>();
            knopf.AddComponent<LoadXmlText>().m_textID = textID;
        }
        ButtonImage bild = knopf.AddComponent<ButtonImage>();
        bild.m_pressed = new Sprite();
        return bild;
    }

    static void Kamera()
    {
        // Tagged MainCamera so Camera.main finds it; at z -10 it lies behind every object made
        // here, so rays along +z can reach them all.
        Neu("MainCamera", null, 0f, 0f, -10f, "MainCamera").AddComponent<Camera>();
    }

    static GameObject Frage(out Text text)
    {
        // At z -3 the requester's buttons are nearer the camera than scene buttons at z 0, so a
        // ray through a point where both lie hits them first.
        GameObject frage = Neu("Requester", null, 0f, 0f, -3f);
        text = Schrift("RequesterText", frage.transform, 0f, 1f);
        Knopf("btnYes", frage.transform, -1f, 0f, "btnYes", 50, 1.2f);
        Knopf("btnNo", frage.transform, 1f, 0f, "btnNo", 51, 1.2f);
        return frage;
    }

    static void Loader()
    {
        Kamera();
        GameObject loader = Neu("Loader", null, 0f, 0f);
        loader.AddComponent<Loader>().debug = Schrift("Debug", loader.transform, 0f, 0f);
    }

    static void Menue(bool quer)
    {
        // The sound toggle and help arrows sit at ±w, and the time and language buttons w/2 apart.
        float w = quer ? 6f : 2f;
        Kamera();
        StartManager start = Neu("StartManager", null, 0f, 0f).AddComponent<StartManager>();
        start.m_Logo = Neu("Logo", null, 0f, 3.5f);
        start.m_Logo.AddComponent<LogoPositionFix>();
        GameObject funkeln = Neu("Sparkle", start.m_Logo.transform, 1f, 0f);
        funkeln.AddComponent<SpriteRenderer>();
        funkeln.AddComponent<BlingBlingAnimation>();

        start.m_MainMenu = Neu("MainMenu", null, 0f, 0f);
        Transform menue = start.m_MainMenu.transform;
        Knopf("Start", menue, 0f, 1.5f, "Start", 10);
        Knopf("Hilfe", menue, 0f, 0.5f, "Hilfe", 11);
        Knopf("Settings", menue, 0f, -0.5f, "Settings", 12);
        Knopf("Highscore", menue, 0f, -1.5f, "Highscore", 1);
        Knopf("Close", menue, 0f, -2.5f, "Close", 14);
        GameObject ton = Neu("Sound", menue, w, -4f, 0f, "Sound");
        ton.AddComponent<SpriteRenderer>();
        ton.AddComponent<BoxCollider>().size = new Vector3(0.6f, 0.6f, 0.2f);
        AudioSwitch schalter = ton.AddComponent<AudioSwitch>();
        schalter.m_ToggleOn = new Sprite { name = "SoundOn" };
        schalter.m_ToggleOff = new Sprite { name = "SoundOff" };

        start.m_HelperObject = Neu("Help", null, 0f, 0f);
        Transform hilfe = start.m_HelperObject.transform;
        Knopf("Back", hilfe, 0f, -4f, "Back", 15);
        start.m_ButtonBack = Knopf("ArrowBack", hilfe, -w, -3f, "HelpToggle", 0, 0.6f).gameObject;
        start.m_ButtonNext = Knopf("ArrowNext", hilfe, w, -3f, "HelpToggle", 0, 0.6f).gameObject;
        start.m_PageCount = Schrift("PageCount", hilfe, 0f, -3f);
        start.m_HelperViews = Enumerable.Range(1, 3).Select(i => Schrift("Page" + i, hilfe, 0f, 1f, 20 + i).gameObject).ToArray();
        // Panels hidden during Host.Build get no Awake or OnEnable until they are first shown.
        start.m_HelperObject.SetActive(false);

        start.m_SettingsObject = Neu("SettingsPanel", null, 0f, 0f);
        Transform einstellungen = start.m_SettingsObject.transform;
        Schrift("PlayTimeLabel", einstellungen, 0f, 3f, 30);
        start.m_settingsTogglePlayTime = Neu("PlayTime", einstellungen, 0f, 2f).AddComponent<ToggleChange>();
        start.m_settingsTogglePlayTime.m_toggleType = ToggleChange.ToggleType.PlayTime;
        for (int i = 0; i < 5; i++)
        {
            // Buttons Time60 to Time180 in 30-second steps at x = (i - 2)·w/2: -2 to 2 in
            // portrait, -6 to 6 in landscape; one unit apart, their 0.8-wide colliders do not
            // overlap.
            ButtonImage zeit = Knopf("Time" + (60 + 30 * i), start.m_settingsTogglePlayTime.transform, (i - 2) * w / 2f, 0f, "Untagged", 0, 0.8f);
            zeit.m_isToggleButton = true;
            zeit.m_playTime = 60 + 30 * i;
        }
        Schrift("LanguageLabel", einstellungen, 0f, 1f, 31);
        start.m_settingsToggleLanguage = Neu("Languages", einstellungen, 0f, 0f).AddComponent<ToggleChange>();
        start.m_settingsToggleLanguage.m_toggleType = ToggleChange.ToggleType.Languages;
        string[] sprachen = { "de", "en", "es" };
        for (int i = 0; i < 3; i++)
        {
            ButtonImage sprache = Knopf("Lang_" + sprachen[i], start.m_settingsToggleLanguage.transform, (i - 1) * w / 2f, 0f, "Language", 0, 0.8f);
            sprache.m_isToggleButton = true;
            sprache.m_language = sprachen[i];
        }
        Knopf("DelScore", einstellungen, 0f, -2f, "DelScore", 32);
        Knopf("SetBack", einstellungen, 0f, -3f, "SetBack", 15);
        start.m_SettingsObject.SetActive(false);

        // At z -5 it is in front of everything in the menu, but with no collider it never takes a
        // click.
        start.m_FadePlane = Neu("FadePlane", null, 0f, 0f, -5f);
        start.m_FadePlane.AddComponent<SpriteRenderer>();
        start.m_FadePlane.AddComponent<BlackFade>();
        start.m_FadePlane.SetActive(false);

        Text frage;
        Frage(out frage).AddComponent<CRequesterDialog>().m_requsterTxt = frage;
    }

    static void Runde(bool quer)
    {
        // The three containers, point texts, multipliers and CB buttons sit at x -w, 0 and w.
        float w = quer ? 4f : 1.8f;
        Kamera();
        // Large and far back at z 5, it catches rays that miss everything else; it has no scripts,
        // so such clicks reach none.
        Neu("Background", null, 0f, 0f, 5f).AddComponent<BoxCollider>().size = new Vector3(40f, 20f, 0.2f);
        GameManager spiel = Neu("GameManager", null, 0f, 0f).AddComponent<GameManager>();
        spiel.m_ContainerPrefabs = (GameObject)Resources.Load("Prefabs/Container");
        float[] spalten = { -w, 0f, w };
        spiel.m_Containers = spalten.Select(x => new ContainerManager { m_SpawnPoint = new Vector3(x, -1.8f, 0f) }).ToArray();
        // Order matters: entries 0 to 2 are the column points, 3 the score and 4 the time.
        spiel.m_ContainerTexts = spalten.Select((x, i) => Schrift("Points" + (i + 1), null, x, -0.4f))
            .Concat(new[] { Schrift("Score", null, 0f, 4.4f), Schrift("Time", null, 0f, 3.8f) }).ToArray();
        spiel.m_ContainerMultis = spalten.Select((x, i) => Schrift("Multi" + (i + 1), null, x, -0.8f)).ToArray();
        foreach (Text multi in spiel.m_ContainerMultis)
        {
            multi.gameObject.AddComponent<MultiplicatorMovement>().m_speed = 1f;
        }
        for (int i = 0; i < 3; i++)
        {
            Knopf("CB" + (i + 1), null, spalten[i], -3.7f, "CB" + (i + 1), 0, 1f);
        }
        Knopf("Back", null, -w, 4.4f, "Back", 15, 1.2f);
        Knopf("Restart", null, w, 4.4f, "Restart", 16, 1.2f);

        // At z -2 the panel's Submit button lies in front of the scene buttons for picking;
        // NameInput and Lost share one spot.
        GameObject ende = Neu("EndPanel", null, 0f, 0f, -2f);
        spiel.m_scoreText = Schrift("ScoreText", ende.transform, 0f, 2f);
        spiel.m_Eingabe = Neu("NameInput", ende.transform, 0f, 1f).AddComponent<InputField>();
        spiel.m_InsertName = Schrift("InsertName", spiel.m_Eingabe.transform, 0f, 0.6f);
        spiel.m_Lost = Neu("Lost", ende.transform, 0f, 1f);
        spiel.m_NoHighscore = Schrift("NoHighscore", spiel.m_Lost.transform, 0f, 0f);
        Knopf("Submit", ende.transform, 0f, -0.5f, "Submit", 42);
        ende.SetActive(false);

        spiel.m_FailedSprite = new Sprite();
        spiel.m_FadePlane = Neu("FadePlane", null, 0f, 0f, -1.5f);
        spiel.m_FadePlane.AddComponent<SpriteRenderer>();
        // Unlike the menu and highscore scenes, the requester here starts hidden.
        spiel.m_requester = Frage(out spiel.m_requsterTxt);
        spiel.m_requester.SetActive(false);

        // Left of the first column at belt height: x = -3.8 in portrait, -6 in landscape.
        Neu("Spawner", null, -w - 2f, 1.5f, -1f).AddComponent<SpawnManager>().m_Faesser = Resources.LoadAll<GameObject>("Prefabs/Barrels");
        FliessbandMovement band = Neu("Belt", null, 0f, 1.5f, 1f).AddComponent<FliessbandMovement>();
        band.m_Fließbänder = new[] { Neu("BeltA", band.transform, 0f, 0f), Neu("BeltB", band.transform, -9.4f, 0f) };
        foreach (GameObject stueck in band.m_Fließbänder)
        {
            stueck.AddComponent<SpriteRenderer>();
        }
        GameObject einblenden = Neu("FadeIn", null, 0f, 0f, -1.6f);
        einblenden.AddComponent<SpriteRenderer>();
        einblenden.AddComponent<FadeOut>();
    }

    static void Bestenliste(bool quer)
    {
        float w = quer ? 6f : 1.8f;
        Kamera();
        ShowHighscore liste = Neu("ShowHighscore", null, 0f, 0f).AddComponent<ShowHighscore>();
        liste.m_HighscoreList = Neu("Title", null, 0f, 4.3f).AddComponent<TextMesh>();
        liste.m_time = Neu("PlayTime", null, 0f, 3.5f).AddComponent<TextMesh>();
        liste.m_scoreList = Neu("List", null, 0f, 2.5f, 0f, "HighscoreList").transform;
        liste.m_scoreList.localScale = new Vector3(0.1f, 0.1f, 1f);
        Knopf("ScoreBack", null, -w, 3.5f, "ScoreBack", 0, 0.6f);
        Knopf("ScoreNext", null, w, 3.5f, "ScoreNext", 0, 0.6f);
        // With no text ID it has no Text, so Schau lists it without quoted text.
        Knopf("curListDel", null, 0f, -3.2f, "curListDel");
        Knopf("Back", null, -w, -4.3f, "Back", 15, 1.2f);
        Knopf("Start", null, w, -4.3f, "Start", 10, 1.2f);
        Text frage;
        Frage(out frage).AddComponent<CRequesterDialog>().m_requsterTxt = frage;
    }
}
