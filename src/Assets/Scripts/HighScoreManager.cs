/*
 * Keeps up to ten highscores for each of five game modes; a mode is chosen by play time, with 60,
 * 90, 120, 150 and 180 seconds mapping to 0 to 4. The lazily created singleton loads all modes
 * from PlayerPrefs keys built from "HSName" or "HSPoints", the mode and the rank. AddHighscore
 * keeps each list sorted highest first and trimmed to ten. SaveHighscore writes the lists back,
 * ShowHighscore builds UI rows under the object tagged HighscoreList, and IsHighscore tells
 * whether a score would enter the current mode's list.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class HighScoreManager
{
    private static HighScoreManager instance;
    /// <summary>
    /// Indexed by the GetGameID mode; each list is sorted highest first.
    /// </summary>
    private List<Highscore>[] highscoreRankings;
    /// <summary>
    /// Vertical gap between rows in ShowHighscore; it is negative, so each row sits below the
    /// previous one.
    /// </summary>
    private float scoreAbstand;
    /// <summary>
    /// Maximum entries per mode, and the number of key slots read or deleted.
    /// </summary>
    private int scoreAnzahl;
    private Transform highscoreList;

    private HighScoreManager()
    {
        highscoreRankings = new List<Highscore>[5];
        for (int i = 0; i < highscoreRankings.Length; i++)
        {
            highscoreRankings[i] = new List<Highscore>();
        }
        scoreAnzahl = 10;
        scoreAbstand = -5f;

        for (int i = 0; i < 5; i++)
            LoadGameScore(i);
    }

    public static HighScoreManager Instance
    {
        get
        {
            if (instance != null)
            {
                return instance;
            }

            instance = new HighScoreManager();
            return instance;
        }
    }

    private void LoadGameScore(int gameId)
    {
        // Reads ranks in order until the first missing name key; for mode 2, rank 0 the key is
        // "HSName20".
        for (int i = 0; i < scoreAnzahl; i++)
        {
            if (!PlayerPrefs.HasKey("HSName" + gameId + i))
            {
                break;
            }
            string name = PlayerPrefs.GetString("HSName" + gameId + i);
            int points  = PlayerPrefs.GetInt("HSPoints" + gameId + i);
            AddHighscore(new Highscore(name, points), gameId);
        }
    }

    /// <summary>
    /// The new score is added and the list re-sorted. If the list then exceeds ten, the last entry
    /// is dropped, and the method returns false when that dropped entry is the very object just
    /// added (a reference comparison).
    /// </summary>
    public bool AddHighscore(Highscore score ,int gameID)
    {
        highscoreRankings[gameID].Add(score);
        highscoreRankings[gameID].Sort();
        bool added = true;
        
        if(highscoreRankings[gameID].Count > scoreAnzahl)
        {
            if(highscoreRankings[gameID][scoreAnzahl] == score)
            {
                added = false; //um es einordnen zu können.... doof
            }
            highscoreRankings[gameID].RemoveAt(highscoreRankings[gameID].Count - 1);
        }

        return added;
    }


    /// <summary>
    /// Writes only entries that exist; PlayerPrefs.Save then flushes them to storage.
    /// </summary>
    public void SaveHighscore()
    {
        for (int i = 0; i < 5; i++)
        {
            for (int j = 0; j < highscoreRankings[i].Count; j++)
            {
                PlayerPrefs.SetString("HSName" + i + j, highscoreRankings[i][j].Name);
                PlayerPrefs.SetInt("HSPoints" + i + j, highscoreRankings[i][j].Points);
            }
        }
        PlayerPrefs.Save();
    }

    /// <summary>
    /// A negative mode means the current play-time mode. Each row parents three prefab instances
    /// under a new object placed at y = rank × −5.
    /// </summary>
    public void ShowHighscore(int _gameID = -1)
    {
        highscoreList = GameObject.FindGameObjectWithTag("HighscoreList").transform;
        int gameID = _gameID;
        if (_gameID < 0)
        {
            gameID = GetGameID();
        }

        for (int i = 0; i < highscoreRankings[gameID].Count; i++)
        {
            GameObject rang = (GameObject) Object.Instantiate(Resources.Load("Prefabs/HighscoreEntryNumber"));
            GameObject name = (GameObject) Object.Instantiate(Resources.Load("Prefabs/HighscoreEntryName"));
            GameObject score = (GameObject) Object.Instantiate(Resources.Load("Prefabs/HighscoreEntryPoints"));


            GameObject container = new GameObject();
            rang.transform.parent = container.transform;
            name.transform.parent = container.transform;
            score.transform.parent = container.transform;

            container.transform.parent = highscoreList;
            container.transform.localPosition = new Vector3(0, i * scoreAbstand);
            container.transform.localScale = Vector3.one;


            rang.GetComponent<Text>().text = (i + 1) + ".";
            name.GetComponent<Text>().text = highscoreRankings[gameID][i].Name;
            score.GetComponent<Text>().text = "" + highscoreRankings[gameID][i].Points;
        }
    }

    /// <summary>
    /// Empties the mode's list and deletes all ten key slots for it.
    /// </summary>
    public void ClearHighscore(int _gameID = -1)
    {
        int gameID = _gameID;
        if (gameID < 0)
        {
            gameID = GetGameID();
        }

        highscoreRankings[gameID].Clear();

        for (int i = 0; i < scoreAnzahl; i++)
        {
            PlayerPrefs.DeleteKey("HSName" + gameID + i);
            PlayerPrefs.DeleteKey("HSPoints" + gameID + i);
        }
    }

    public void ClearAllHighscores()
    {
        for (int i = 0; i < 5; i++)
        {
            highscoreRankings[i].Clear();

            for (int j = 0; j < scoreAnzahl; j++)
            {
                PlayerPrefs.DeleteKey("HSName" + i + j);
                PlayerPrefs.DeleteKey("HSPoints" + i + j);
            }
        }
        
    }

    /// <summary>
    /// Scores of 0 or less never qualify. Otherwise a score qualifies when the list has room or it
    /// strictly beats the last entry; with a full list whose lowest is 50, 50 fails and 51 passes.
    /// </summary>
    public bool IsHighscore(int points)
    {
        int gameID = GetGameID();

        bool isHighscore = false;
        if (points > 0)
        {
            if(highscoreRankings[gameID].Count < scoreAnzahl || highscoreRankings[gameID][highscoreRankings[gameID].Count-1].Points < points )
            {
                isHighscore = true;
            }
        }
        return isHighscore;
    }

    /// <summary>
    /// Falls back to Globals.playTime when the stored PlayTime is 0, which GetInt also returns when
    /// the key is unset; any value outside the five listed gives mode 0.
    /// </summary>
    public int GetGameID()
    {
        int _playtime = PlayerPrefs.GetInt("PlayTime");
        if(_playtime == 0)
        {
            _playtime = (Globals.playTime != 0) ? (int)Globals.playTime : 0;
        }
        int gameId = 0;
        switch (_playtime)
        {
            case 60:
                gameId = 0;
                break;
            case 90:
                gameId = 1;
                break;
            case 120:
                gameId = 2;
                break;
            case 150:
                gameId = 3;
                break;
            case 180:
                gameId = 4;
                break;
        }
        return gameId;
    }

}

/// <summary>
/// Name and points pair with read-only access.
/// </summary>
public class Highscore : System.IComparable<Highscore>
{
    private string name;
    private int points;

    public Highscore(string name, int points)
    {
        this.name = name;
        this.points = points;
    }

    public int Points
    {
        get
        {
            return points;
        }
    }

    public string Name
    {
        get
        {
            return name;
        }
    }

    /// <summary>
    /// Negating the comparison makes List.Sort order highest points first.
    /// </summary>
    public int CompareTo(Highscore other)
    {
        return this.points.CompareTo(other.points) * - 1;
    }

    public override string ToString()
    {
        return "Highscore: (" + name + ", " + points + ")";
    }
}
