/*
 * Runs the loading steps against the shipped data files and checks the numbers, the texts in three
 * languages, how saved preferences override the defaults, and the error raised for an unknown
 * name.
 */
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;
using Xunit;

// Loader's own sequence on the shipped Globals.xml and text.xml.
public class DatenTests
{
    static void Lade()
    {
        // Points the host at the Assets folder beside the test binaries before any file is read.
        Host.SetDataPath(Path.Combine(System.AppContext.BaseDirectory, "Assets"));
        CStaticDataManager.Init(new List<string> { "Assets/Resources/Globals.xml" });
        // Globals takes its fields from the manager, so this must come after
        // CStaticDataManager.Init.
        Globals.InitExternStaticDataValues(CStaticDataManager.Instance);
        TextDataManager.Init(new List<string> { "Assets/Resources/text.xml" });
    }

    [Fact]
    public void ShippedFilesGiveTheValuesAndTextsInEachLanguage()
    {
        Welt.Neu();
        // A de-DE culture uses a comma as its decimal separator, yet the float values must still
        // come out as 1.5 and 1.3333.
        CultureInfo.CurrentCulture = new CultureInfo("de-DE");
        Lade();
        Assert.Equal(new[] { 20, 40, 60 }, new[] { Globals.easyPoints, Globals.middlePoints, Globals.hardPoints });
        Assert.Equal(new[] { 120f, 1.5f, 1.3333f }, new[] { Globals.playTime, Globals.barrelSpeed, Globals.barrelSpawnTime });
        // With no language saved, the default is de.
        Assert.Equal("de", Globals.Language);
        Assert.Equal("Zeit ist um!", TextDataManager.Instance.GetText(5));
        Globals.Language = "en";
        Assert.Equal("Time is up!", TextDataManager.Instance.GetText(5));
        Globals.Language = "es";
        Assert.Equal("¿Borrar todas las listas?", TextDataManager.Instance.GetText(205));
    }

    [Fact]
    public void PlayerPrefsPlayTimeAndLanguageWinOnlyWhenValid()
    {
        Welt.Neu();
        PlayerPrefs.SetInt("PlayTime", 90);
        PlayerPrefs.SetString("Language", "es");
        Lade();
        Assert.Equal(90f, Globals.playTime);
        Assert.Equal("es", Globals.Language);
        // Values that are not accepted, 100 seconds and fr, leave the defaults 120 and de in place
        // after the reload.
        PlayerPrefs.SetInt("PlayTime", 100);
        PlayerPrefs.SetString("Language", "fr");
        Lade();
        Assert.Equal(120f, Globals.playTime);
        Assert.Equal("de", Globals.Language);
    }

    [Fact]
    public void UnknownNameThrowsNamingIt()
    {
        Welt.Neu();
        Lade();
        Assert.Contains("noSuchValue", Assert.Throws<KeyNotFoundException>(() => CStaticDataManager.Instance.GetInt("noSuchValue")).Message);
    }
}
