/*
 * Runs a single yes/no confirmation dialog for deleting highscores. ShowRequester stores the
 * request kind and an optional game ID, sets the prompt text and shows the object. While shown,
 * Update turns left clicks on objects tagged btnYes or btnNo into a call to Request. Request does
 * the deletion only on yes, then clears the request and hides the dialog in both cases.
 */
using UnityEngine;
using UnityEngine.UI;

public class CRequesterDialog : MonoBehaviour 
{
    /// <summary>
    /// Set by the first instance to wake. Callers reach the dialog through it even while it is
    /// inactive.
    /// </summary>
    public static CRequesterDialog  Instance    =   null;
    public Text m_requsterTxt;
    private GameManager.RequestTyp m_currentRequest   =   GameManager.RequestTyp.none;
    private Ray ray;
    private RaycastHit hit;

    int m_gameID = -1;
	/// <summary>
	/// A second instance removes only this component, not its GameObject. The first one hides
	/// itself right after registering, so Update stays idle until ShowRequester.
	/// </summary>
	void Awake () 
    {
        if (Instance != null)
        {
            DestroyImmediate(this);
            return;
        }
        Instance    =   this;

        m_currentRequest = GameManager.RequestTyp.none;

        this.gameObject.SetActive(false);
	}

    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            // Uses a 3D physics raycast from the main camera, so the yes and no buttons need 3D
            // colliders, and ButtonImage on the hit object for the press flash.
            ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            if (Physics.Raycast(ray, out hit))
            {
                if (hit.transform.gameObject.tag == "btnYes")
                {
                    AudioManager.Instance.Play("sfx_buttonclick");
                    hit.transform.GetComponent<ButtonImage>().Toggle();
                    Request(true);

                }
                else if (hit.transform.gameObject.tag == "btnNo")
                {
                    AudioManager.Instance.Play("sfx_buttonclick");
                    hit.transform.GetComponent<ButtonImage>().Toggle();
                    Request(false);
                }
            }
        }
    }

    /// <summary>
    /// A _gameID of -1 means no single game. Request kinds not listed in the switch keep whatever
    /// text was shown before.
    /// </summary>
    public void ShowRequester(GameManager.RequestTyp _reqTyp, int _gameID=-1)
    {
        m_currentRequest = _reqTyp;
        m_gameID = _gameID;

        switch (_reqTyp)
        {
            case GameManager.RequestTyp.DeleteAllScoreList: m_requsterTxt.text = TextDataManager.Instance.GetText(205); break;
            case GameManager.RequestTyp.DeleteScore: m_requsterTxt.text = TextDataManager.Instance.GetText(204); break;
        }

        this.gameObject.SetActive(true);

    }

    /// <summary>
    /// On yes with DeleteScore, the displayed list is always cleared, but stored scores are removed
    /// only when a game ID of 0 or more was passed. The request is reset after each answer so a
    /// later yes cannot repeat an old deletion.
    /// </summary>
    public void Request(bool _requst)
    {
        if (!_requst)
        {
            m_currentRequest = GameManager.RequestTyp.none;
            this.gameObject.SetActive(false);
            return;
        }

        switch (m_currentRequest)
        {
            case GameManager.RequestTyp.DeleteAllScoreList: HighScoreManager.Instance.ClearAllHighscores(); break;
            case GameManager.RequestTyp.DeleteScore: ShowHighscore.Instance.ClearList();
                if (m_gameID >= 0)
                {
                    HighScoreManager.Instance.ClearHighscore(m_gameID);
                }
                break;
        }


        
        m_currentRequest = GameManager.RequestTyp.none;
        this.gameObject.SetActive(false);
    }
}
