/*
 * Plays whole scenarios through Welt: start-up, the menu, help pages, settings, sound, scoring in
 * a round, the in-round requester, the end of a round with highscore entry, and the highscore
 * screens with deleting. Each test checks lines of look output, the scene number it starts with,
 * and PlayerPrefs after a run of commands.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

// One test a job, played through the player's commands as a user plays.
public class SpielTests
{
    [Fact]
    public void StartReachesTheMenuWithItsTextsAndMusic()
    {
        Welt.Neu(true);
        string menue = Welt.Tu("wait 0.1", "look");
        // The menu reports scene 4 here, and its Settings label is in German, the default
        // language.
        Assert.StartsWith("scene 4\n", menue);
        Assert.EndsWith("\"Einstellungen\"", Welt.Zeile("Settings"));
        Assert.Contains("playing: msc_faesser_v2", menue);
    }

    [Fact]
    public void BrokenGlobalsXmlShowsItsErrorInTheLoadersDebugText()
    {
        string ordner = Path.Combine(Path.GetTempPath(), "fassl-wurf-broken", "Resources");
        Directory.CreateDirectory(ordner);
        // This Globals.xml holds only easyPoints, so the next name Globals asks for, middlePoints,
        // is missing.
        File.WriteAllText(Path.Combine(ordner, "Globals.xml"), "<globals><value name=\"easyPoints\" type=\"int\">20</value></globals>");
        Welt.Neu();
        Text debug = Object.FindObjectsOfType<Loader>().Single().debug;
        // The data path is switched before the 0.02 s wait, so the load that happens during that
        // wait reads the broken folder.
        Host.SetDataPath(Path.GetDirectoryName(ordner));
        Welt.Tu("wait 0.02");
        // The KeyNotFoundException message from CStaticDataManager reaches the loader's debug
        // Text.
        Assert.Contains("no value named middlePoints", debug.text);
    }

    [Fact]
    public void StartFadesIntoARoundAndCloseQuits()
    {
        Welt.Neu();
        // Start fades for about a second; after 1.1 s the round in scene 2 is loaded.
        Assert.StartsWith("scene 2\n", Welt.Tu("wait 0.1", "click Start", "wait 1.1", "look"));
        Welt.Neu();
        Welt.Tu("wait 0.1", "click Close");
        // Close quits, which the host records in its quit flag.
        Assert.True(Host.quit);
    }

    [Fact]
    public void HelpPagesForwardAndBack()
    {
        Welt.Neu();
        Welt.Tu("wait 1", "click Hilfe");
        // Help opens on page 1 of 3 with the back arrow hidden; two steps forward reach page 3,
        // where the next arrow is hidden.
        Assert.EndsWith("\"1/3\"", Welt.Zeile("PageCount"));
        Assert.EndsWith(" off", Welt.Zeile("ArrowBack"));
        Welt.Tu("click ArrowNext", "click ArrowNext");
        Assert.EndsWith("\"3/3\"", Welt.Zeile("PageCount"));
        Assert.EndsWith(" off", Welt.Zeile("ArrowNext"));
        Assert.Contains("Fässer", Welt.Zeile("Page3"));
        // One step back shows page 2, and the next arrow appears again.
        Welt.Tu("click ArrowBack");
        Assert.EndsWith("\"2/3\"", Welt.Zeile("PageCount"));
        Assert.DoesNotContain(" off", Welt.Zeile("ArrowNext"));
        // Console output is captured while help is left, to assert that going back writes nothing
        // there.
        StringWriter konsole = new StringWriter();
        System.Console.SetOut(konsole);
        Welt.Tu("click Back", "wait 0.5");
        // Standard output is restored so that later tests print normally.
        System.Console.SetOut(new StreamWriter(System.Console.OpenStandardOutput()) { AutoFlush = true });
        Assert.Equal(string.Empty, konsole.ToString());
        // Back on the menu, Start is listed again and the page counter is gone.
        Assert.NotNull(Welt.Zeile("Start"));
        Assert.Null(Welt.Zeile("PageCount"));
    }

    [Fact]
    public void SettingsKeepPlayTimeAndLanguage()
    {
        Welt.Neu();
        // Choosing 90 seconds and English changes the settings texts at once and stores both
        // choices in PlayerPrefs.
        Welt.Tu("wait 0.1", "click Settings", "click Time90", "click Lang_en");
        Assert.EndsWith("\"Delete all lists\"", Welt.Zeile("DelScore"));
        Welt.Tu("click SetBack");
        Assert.EndsWith("\"Settings\"", Welt.Zeile("Settings"));
        Assert.Equal(90, PlayerPrefs.GetInt("PlayTime"));
        Assert.Equal("en", PlayerPrefs.GetString("Language"));
        // The round then counts down from 90, and the highscore screen reached after leaving it
        // opens on the 90-second list.
        Welt.Tu("click Start", "wait 1.1");
        Assert.EndsWith("\"90\"", Welt.Zeile("Time"));
        Welt.Tu("click Back", "click btnYes", "click Highscore");
        Assert.EndsWith("\"90\"", Welt.Zeile("PlayTime"));
    }

    [Fact]
    public void SoundOffStopsWhatPlaysAndIsKept()
    {
        Welt.Neu();
        // Muting empties the playing line and stores mute as the string True; unmuting restarts
        // the menu music and stores False.
        Assert.EndsWith("playing: \n", Welt.Tu("wait 0.1", "click Sound", "look"));
        Assert.Equal("True", PlayerPrefs.GetString("mute"));
        Assert.Contains("playing: msc_faesser_v2", Welt.Tu("click Sound", "look"));
        Assert.Equal("False", PlayerPrefs.GetString("mute"));
    }

    [Fact]
    public void RoundTakesABarrelPunishesARedPairAndBanksAContainer()
    {
        Welt.Neu();
        Welt.Tu("wait 0.1", "click Start", "wait 1.1");
        // Container(Clone)#1 names the first object with that name, the same way Welt.Fass numbers
        // barrels.
        Welt.Tu("drag " + Welt.Fass("3") + " Container(Clone)#1");
        Assert.EndsWith("\"20\"", Welt.Zeile("Points1"));
        Welt.Tu("drag " + Welt.Fass("5.1B") + " Container(Clone)#1");
        Assert.Contains("sfx_failsound", Welt.Tu("look"));
        Assert.EndsWith("\"5\"", Welt.Zeile("Score"));
        Assert.EndsWith("\"40\"", Welt.Zeile("Points1"));
        // Clicking CB1 banks the container: its 40 points join the score, 5 + 40 = 45, and its own
        // points reset to 0.
        Welt.Tu("click CB1");
        Assert.EndsWith("\"45\"", Welt.Zeile("Score"));
        Assert.EndsWith("\"0\"", Welt.Zeile("Points1"));
    }

    [Fact]
    public void RequesterInARoundAnswersNoYesAndRestart()
    {
        Welt.Neu();
        Welt.Tu("wait 0.1", "click Start", "wait 1.1", "click Back");
        // The requester pauses the round: the Time text stays the same over a second until No
        // closes the requester.
        Assert.EndsWith("\"Zurück zum Menü?\"", Welt.Zeile("RequesterText"));
        string zeit = Welt.Zeile("Time");
        Welt.Tu("wait 1");
        Assert.Equal(zeit, Welt.Zeile("Time"));
        Welt.Tu("click btnNo", "wait 1");
        Assert.NotEqual(zeit, Welt.Zeile("Time"));
        Assert.Null(Welt.Zeile("RequesterText"));
        GameManager runde = Object.FindObjectsOfType<GameManager>().Single();
        // Restart with Yes builds a new GameManager in scene 2, and Back with Yes then leads to
        // scene 1.
        Welt.Tu("click Restart", "click btnYes", "wait 0.1");
        Assert.NotSame(runde, Object.FindObjectsOfType<GameManager>().Single());
        Assert.StartsWith("scene 2\n", Welt.Tu("look"));
        Assert.StartsWith("scene 1\n", Welt.Tu("click Back", "click btnYes", "look"));
    }

    [Fact]
    public void RoundEndAsksATopTenScoreForANameAndElseGoesOn()
    {
        Welt.Neu();
        // A 60-second round keeps the waits below short; one 8A gives 40 points.
        Welt.Tu("wait 0.1", "click Settings", "click Time60", "click SetBack", "click Start", "wait 1.1");
        Welt.Tu("drag " + Welt.Fass("8A") + " Container(Clone)#2");
        // Waiting the play time minus five seconds reaches the time-pressure sound, and six more
        // seconds end the round.
        Welt.Tu("wait " + (int)(Object.FindObjectsOfType<GameManager>().Single().m_PlayTime - 5f));
        Assert.Contains("sfx_time_pressure", Welt.Tu("look"));
        Welt.Tu("wait 6");
        Assert.EndsWith("\"Zeit ist um!\"", Welt.Zeile("Time"));
        Assert.EndsWith("\"Gib deinen Namen ein\"", Welt.Zeile("InsertName"));
        // Return and Submit with no name typed keep scene 2 in place, so a name is required.
        Assert.StartsWith("scene 2\n", Welt.Tu("key return", "click Submit", "look"));
        // Typing Anna and pressing Return saves her 40 points and shows them in the list.
        Welt.Tu("type Anna", "key return", "wait 0.1");
        Assert.EndsWith("\"Anna\"", Welt.Zeile("HighscoreEntryName(Clone)"));
        Assert.EndsWith("\"40\"", Welt.Zeile("HighscoreEntryPoints(Clone)"));

        // A second round with no barrels scores 0, which is no highscore, and Submit then goes to
        // scene 3.
        Welt.Tu("click Start", "wait 62");
        Assert.EndsWith("\"Diesmal kein Highscore\"", Welt.Zeile("NoHighscore"));
        Assert.StartsWith("scene 3\n", Welt.Tu("click Submit", "wait 0.1", "look"));
    }

    [Fact]
    public void HighscoreListsPageAndDeleteOneList()
    {
        Welt.Neu();
        // Bert goes into list 0 and Cleo into list 1 before the screen opens.
        HighScoreManager.Instance.AddHighscore(new Highscore("Bert", 300), 0);
        HighScoreManager.Instance.AddHighscore(new Highscore("Cleo", 200), 1);
        Welt.Tu("wait 0.1", "click Highscore", "wait 0.1");
        // a second list screen and requester that wake leave the first ones in charge
        new GameObject("ZweiteListe").AddComponent<ShowHighscore>();
        new GameObject("ZweiteFrage").AddComponent<CRequesterDialog>();
        // The screen opens on the 120-second list. Two steps back reach the 60-second list holding
        // Bert, and one more step wraps round to 180.
        Assert.EndsWith("\"120\"", Welt.Zeile("PlayTime"));
        Welt.Tu("click ScoreBack", "click ScoreBack");
        Assert.EndsWith("\"60\"", Welt.Zeile("PlayTime"));
        Assert.EndsWith("\"Bert\"", Welt.Zeile("HighscoreEntryName(Clone)"));
        Welt.Tu("click ScoreBack");
        Assert.EndsWith("\"180\"", Welt.Zeile("PlayTime"));
        // Two steps forward from 180 land on the 90-second list, list 1. Deleting it with Yes
        // removes HSName10 but keeps list 0's HSName00.
        Welt.Tu("click ScoreNext", "click ScoreNext", "click curListDel");
        Assert.EndsWith("\"Diese Liste löschen?\"", Welt.Zeile("RequesterText"));
        Welt.Tu("click btnYes");
        Assert.Null(Welt.Zeile("HighscoreEntryName(Clone)"));
        Assert.False(PlayerPrefs.HasKey("HSName10"));
        Assert.True(PlayerPrefs.HasKey("HSName00"));
        // Back leads to scene 1, and Start on the highscore screen opens a round.
        Assert.StartsWith("scene 1\n", Welt.Tu("click Back", "look"));
        Assert.StartsWith("scene 2\n", Welt.Tu("click Highscore", "click Start", "look"));
    }

    [Fact]
    public void DeleteAllListsAsksFirst()
    {
        Welt.Neu();
        // List 4 is saved so that the deletion shows up in PlayerPrefs.
        HighScoreManager.Instance.AddHighscore(new Highscore("Bert", 300), 4);
        HighScoreManager.Instance.SaveHighscore();
        Welt.Tu("wait 0.1", "click Settings", "click DelScore");
        Assert.EndsWith("\"Alle Listen löschen?\"", Welt.Zeile("RequesterText"));
        // No keeps the lists; Yes removes them and closes the requester.
        Welt.Tu("click btnNo");
        Assert.True(PlayerPrefs.HasKey("HSName40"));
        Welt.Tu("click DelScore", "click btnYes");
        Assert.False(PlayerPrefs.HasKey("HSName40"));
        Assert.Null(Welt.Zeile("RequesterText"));
    }
}
