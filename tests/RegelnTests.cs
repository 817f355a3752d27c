/*
 * Each test starts from Welt.Neu and calls the objects' methods directly rather than going through
 * player commands. Barrels are instantiated from the prefabs by their number, and results are read
 * from the container's fields and from PlayerPrefs.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

// The rules of a round: Container with ContainerManager on the player's prefabs, and HighScoreManager.
public class RegelnTests
{
    static ContainerManager NeuerContainer()
    {
        Welt.Neu();
        Welt.Tu("wait 0.1");
        ContainerManager container = new ContainerManager();
        container.m_Instance = Object.Instantiate((GameObject)Resources.Load("Prefabs/Container"));
        container.Setup();
        return container;
    }

    static GameObject Fass(string nummer)
    {
        // Single throws unless exactly one barrel prefab carries that number.
        return Object.Instantiate(Resources.LoadAll<GameObject>("Prefabs/Barrels").Single(f => f.GetComponent<Barrel>().m_Number == nummer));
    }

    [Fact]
    public void RedPairIsRefused()
    {
        ContainerManager container = NeuerContainer();
        // An empty container takes a 3; a 5.1B next to it is refused, and the count stays 1.
        Assert.True(container.FillContainer(Fass("3")));
        Assert.False(container.FillContainer(Fass("5.1B")));
        Assert.Equal(1, container.m_Count);
    }

    [Fact]
    public void YellowPairsAreTakenAndAnimatedWithinTheLimit()
    {
        ContainerManager container = NeuerContainer();
        GameObject erstes = Fass("3");
        container.FillContainer(erstes);
        // A lone barrel is not part of a yellow pair, so its animation stays off until a partner
        // comes.
        Assert.False(erstes.GetComponent<YellowBarrelAnim>().enabled);
        // Alternating 6.1A and 3 makes four yellow pairs; each barrel is taken and animated, and
        // the first barrel lights up as well.
        for (int i = 0; i < 4; i++)
        {
            GameObject fass = Fass(i % 2 == 0 ? "6.1A" : "3");
            Assert.True(container.FillContainer(fass));
            Assert.True(fass.GetComponent<YellowBarrelAnim>().enabled);
        }
        Assert.True(erstes.GetComponent<YellowBarrelAnim>().enabled);
        // Four yellow pairs is the limit here: a fifth, 6.1A after 3, is refused, while an 8A
        // after the same 3 is still taken.
        GameObject abgewiesen = Fass("6.1A");
        Assert.False(container.FillContainer(abgewiesen));
        Assert.True(container.FillContainer(Fass("8A")));
        // as GameManager does: emptied, the refused barrel goes in alone and counts for no later yellow pair
        container.ResetWithoutFade();
        container.FillContainer(abgewiesen);
        // Five more barrels after it are all taken, showing the emptied container keeps none of
        // the earlier pairs.
        for (int i = 0; i < 5; i++)
        {
            Assert.True(container.FillContainer(Fass(i % 2 == 0 ? "5.1B" : "8A")));
        }
    }

    [Fact]
    public void EighthBarrelFillsAndCheckContainerBanksAndEmptiesIt()
    {
        ContainerManager container = NeuerContainer();
        Container inhalt = container.m_Instance.GetComponent<Container>();
        container.FillContainer(Fass("3"));
        container.FillContainer(Fass("8A"));
        inhalt.CalculatePoints();
        // Two barrels give (20 + 40) × 2 = 120 points, yet CheckContainer banks nothing while the
        // container is not full.
        Assert.Equal((20 + 40) * 2, container.getPoints());
        Assert.Equal(0, container.CheckContainer());
        // Six more 8A make eight barrels, and a ninth is refused.
        for (int i = 0; i < 6; i++)
        {
            Assert.True(container.FillContainer(Fass("8A")));
        }
        Assert.False(container.FillContainer(Fass("8A")));
        inhalt.CalculatePoints();
        // A full container banks (20 + 7 × 40) × 8 = 2400, and its own points drop to 0.
        Assert.Equal((20 + 7 * 40) * 8, container.CheckContainer());
        Assert.Equal(0, container.getPoints());
        // Once the emptying has run for 0.6 seconds, the container takes barrels again.
        Welt.Tu("wait 0.6");
        Assert.True(container.FillContainer(Fass("5.1B")));
    }

    [Fact]
    public void HighscoreListsKeepTenBestFirst()
    {
        Welt.Neu();
        HighScoreManager scores = HighScoreManager.Instance;
        // Ten entries from 10 to 100 fill list 2. A score of 5 is below the lowest and is refused,
        // and 500 goes in at the top.
        for (int i = 1; i <= 10; i++)
        {
            Assert.True(scores.AddHighscore(new Highscore("P" + i, i * 10), 2));
        }
        Assert.False(scores.AddHighscore(new Highscore("Zu wenig", 5), 2));
        Assert.True(scores.AddHighscore(new Highscore("Beste", 500), 2));
        scores.SaveHighscore();
        // Keys are HSName or HSPoints, then the list number, then the rank 0 to 9. After 500
        // pushes 10 out, rank 9 of list 2 holds 20, and no eleventh rank is written.
        Assert.Equal("Beste", PlayerPrefs.GetString("HSName20"));
        Assert.Equal(20, PlayerPrefs.GetInt("HSPoints29"));
        Assert.False(PlayerPrefs.HasKey("HSName210"));
        // List 0 received no entries, so no key is saved for it.
        Assert.False(PlayerPrefs.HasKey("HSName00"));
    }

    [Fact]
    public void IsHighscoreForAListWithRoomAFullListAndZeroPoints()
    {
        Welt.Neu();
        PlayerPrefs.SetInt("PlayTime", 60);
        HighScoreManager scores = HighScoreManager.Instance;
        // PlayTime 60 picks list 0: with room it takes any positive score, but not zero.
        Assert.True(scores.IsHighscore(1));
        Assert.False(scores.IsHighscore(0));
        for (int i = 1; i <= 10; i++)
        {
            scores.AddHighscore(new Highscore("P" + i, i * 10), 0);
        }
        // Once the list is full with 10 to 100, tying the lowest score, 10, is not enough, while
        // 11 is.
        Assert.False(scores.IsHighscore(10));
        Assert.True(scores.IsHighscore(11));
    }

    [Fact]
    public void GameIDComesFromThePlayTimeInPlayerPrefsElseFromGlobals()
    {
        Welt.Neu();
        // With no PlayTime saved, Globals.playTime 90 gives id 1; a saved 150 overrides it and
        // gives 3.
        Globals.playTime = 90;
        Assert.Equal(1, HighScoreManager.Instance.GetGameID());
        PlayerPrefs.SetInt("PlayTime", 150);
        Assert.Equal(3, HighScoreManager.Instance.GetGameID());
    }
}
