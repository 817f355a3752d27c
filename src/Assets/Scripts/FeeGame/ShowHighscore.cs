/*
 * Drives the highscore screen. On start it saves highscores through the shared HighScoreManager,
 * then shows the list and the play time for the manager's current game ID. Each frame it raycasts
 * from the mouse and reacts to clicked colliders by their tag. Back and Start load scenes relative
 * to Globals.index, and the two arrow tags step the shown game ID through 0 to 4 with wraparound
 * before redisplaying. The delete tag hands the shown ID to a confirmation requester. Before each
 * redisplay, ClearList empties the children of m_scoreList.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Dralavia.Xml;

public class ShowHighscore : MonoBehaviour 
{
    public TextMesh m_HighscoreList;
    public Transform m_scoreList;
    public TextMesh m_time;

    private HighScoreManager m_Hsm;

    /// <summary>
    /// Index of the game whose list is shown. It starts from the manager's game ID and is kept
    /// within 0..4 by the arrow handlers.
    /// </summary>
    private int m_showGameID;

    /// <summary>
    /// Single-instance reference. A second component arriving in Awake destroys itself, and the
    /// first one stays registered.
    /// </summary>
    public static ShowHighscore Instance = null;

    private void Awake()
    {
        if (Instance != null)
        {
            DestroyImmediate(this);
            return;
        }

        Instance = this;
    }

    // Use this for initialization
    void Start () 
    {
        m_Hsm = HighScoreManager.Instance;

        m_showGameID = m_Hsm.GetGameID();

        // Saving happens before the first ShowHighscore call, so the initial display follows the
        // save.
        m_Hsm.SaveHighscore();

        m_time.text = GetGameTime(m_showGameID).ToString();
        
        m_Hsm.ShowHighscore(m_showGameID);

        m_HighscoreList.text = TextDataManager.Instance.GetText(1);
    }

    public void ClearList()
    {
        if (m_scoreList == null)
            return;

        // Destroy only takes effect at the end of the frame, so the children are still counted
        // while this loop runs from the last index down to 0.
        for (int i = m_scoreList.childCount - 1; i >= 0; i--)
        {
            Object.Destroy(m_scoreList.GetChild(i).gameObject);
        }
    }
    
    // Update is called once per frame
    void Update () 
    {
        CheckSubmit();
        
    }

    void CheckSubmit()
    {
        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
		
        RaycastHit hit;
        // Only clicks over a collider are handled; a click over empty space hits nothing and is
        // ignored.
        if(Physics.Raycast(ray, out hit))
        {
            if(Input.GetMouseButtonDown(0))
            {
                GameObject obj = hit.transform.gameObject;

                if(obj.tag == "Back") // BackButton
				{
					AudioManager.Instance.Play("sfx_buttonclick");
					AudioManager.Instance.Clear();
					obj.GetComponent<ButtonImage>().Toggle();
                    SceneManager.LoadScene(Globals.index);
                }

                if (obj.tag == "ScoreBack") // ScoreBack
                {
                    AudioManager.Instance.Play("sfx_buttonclick");
                    AudioManager.Instance.Clear();
                    hit.transform.GetComponent<ButtonImage>().Toggle();
                    // Example: from game ID 0 this gives -1, which wraps to 4, the last ID that
                    // GetGameTime maps.
                    m_showGameID--;

                    if (m_showGameID < 0)
                        m_showGameID = 4;

                    ClearList();
                    m_time.text = GetGameTime(m_showGameID).ToString();
                    m_Hsm.ShowHighscore(m_showGameID);
                }

                if (obj.tag == "ScoreNext") // ScoreNext
                {
                    AudioManager.Instance.Play("sfx_buttonclick");
                    AudioManager.Instance.Clear();
                    hit.transform.GetComponent<ButtonImage>().Toggle();
                    // Example: from game ID 4 this gives 5, which wraps back to 0.
                    m_showGameID++;
                    
                    if (m_showGameID > 4)
                        m_showGameID = 0;

                    ClearList();
                    m_time.text = GetGameTime(m_showGameID).ToString();
                    m_Hsm.ShowHighscore(m_showGameID);
                }

                if (obj.tag == "curListDel") // delete_crurent_score_list
                {
                    AudioManager.Instance.Play("sfx_buttonclick");
                    AudioManager.Instance.Clear();
                    hit.transform.GetComponent<ButtonImage>().Toggle();
                    // The deletion itself is left to the requester dialog, which receives the
                    // currently shown game ID.
                    CRequesterDialog.Instance.ShowRequester(GameManager.RequestTyp.DeleteScore, m_showGameID);
                }

                if(obj.tag == "Start") // StartButton
                {
                    AudioManager.Instance.Play("sfx_buttonclick");
                    AudioManager.Instance.Clear();
                    hit.transform.GetComponent<ButtonImage>().Toggle();
                    SceneManager.LoadScene(Globals.index + 1);
                }
            }
        }
    }

    /// <summary>
    /// Maps a game ID to its play time, 30 more per step: IDs 0..4 give 60, 90, 120, 150 and 180.
    /// Any other ID keeps the default of 60.
    /// </summary>
    public int GetGameTime(int _gameID)
    {
        int time = 60;

        switch (_gameID)
        {
            case 0:
                time = 60;
                break;

            case 1:
                time = 90;
                break;

            case 2:
                time = 120;
                break;

            case 3:
                time = 150;
                break;

            case 4:
                time = 180;
                break;
        }

        return time;
    }
}
