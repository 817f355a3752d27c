/*
 * Runs one timed round as a chain of coroutines: spawn the containers, play until the clock runs
 * out, then close the round. In the play phase it reads the mouse each frame through main-camera
 * raycasts, counts down the time and adds each container's CheckContainer result to the score.
 * Pressing on a barrel starts a drag, holding the button moves it, and releasing over a container
 * fills that container. Tagged buttons empty a container or open a yes/no requester, which sets
 * m_pause and timeScale 0 until Request runs. The end phase banks the leftover points, asks for a
 * name if the score qualifies, records it and loads the next scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class GameManager : MonoBehaviour
{
    /// <summary>
    /// Running total; RoundStarting sets it to 0, and the rejected-drop branch in CheckInput keeps
    /// it from going below 0 after the penalty.
    /// </summary>
    public int m_Score = 0;
    /// <summary>
    /// Awake overwrites this; RoundPlaying ends once it drops below 1.
    /// </summary>
    public float m_PlayTime = 60;
    /// <summary>
    /// Penalty taken off the score when a container rejects a dropped barrel.
    /// </summary>
    public int m_FailedPoints = 15;
    /// <summary>
    /// Only BackToMenu and Restart are acted on by ShowRequester and Request; the other values fall
    /// through to default and do nothing.
    /// </summary>
    public enum RequestTyp { none = 0, AppClose = 1, BackToMenu = 2, Restart = 3,DeleteScore = 4,DeleteAllScoreList = 5};
    public InputField m_Eingabe;
    public GameObject m_Lost;
    public Text m_scoreText;
    public GameObject m_ContainerPrefabs;
    /// <summary>
    /// Entries 0 to 2 show per-container points, 3 shows the total and 4 shows the remaining
    /// seconds (a text at round end), so at least five entries are needed.
    /// </summary>
    public Text[] m_ContainerTexts;
    public Text[] m_ContainerMultis;
    /// <summary>
    /// Indexed by container number minus one; the CB1 to CB3 tags address entries 0 to 2.
    /// </summary>
    public ContainerManager[] m_Containers;
    public Sprite m_FailedSprite;
    public GameObject m_FadePlane;
    public Text m_NoHighscore;
    public Text m_InsertName;
    public GameObject m_requester;
    public Text m_requsterTxt;
    /// <summary>
    /// The barrel being dragged; set on press, moved while held, cleared on a release that hits
    /// something while not paused.
    /// </summary>
    private GameObject m_DraggedObject = null;
    /// <summary>
    /// True while the end screen waits; WaitForInputEnd loops until CheckSubmit or Submit clears
    /// it.
    /// </summary>
    public bool m_InEingabe = false;
    private bool m_newHighscore = false;
    private bool m_pause = false;
    private RequestTyp m_currentRequest = RequestTyp.none;

    private void Awake()
    {
        // Adds one because RoundPlaying stops below 1: with a setting of 120 the value starts at
        // 121, and the display counts down from 120 to 0 over roughly 120 unpaused seconds.
        m_PlayTime = Globals.playTime+1;
    }
	// Use this for initialization
	void Start ()
    {
        // Numeric arguments are text IDs resolved by TextDataManager.
        m_NoHighscore.text = TextDataManager.Instance.GetText(06);
        m_InsertName.text = TextDataManager.Instance.GetText(07);
        // Keeps the warning sound silent at the start; RoundPlaying starts it again under 10
        // seconds.
        AudioManager.Instance.Stop("sfx_time_pressure");
        StartCoroutine(GameLoop());
	}
    /// <summary>
    /// Each yield return StartCoroutine waits for the nested phase to finish, so the three phases
    /// run strictly one after another.
    /// </summary>
    private IEnumerator GameLoop()
    {
        yield return StartCoroutine(RoundStarting());
        yield return StartCoroutine(RoundPlaying());
        yield return StartCoroutine(RoundEnding());
    }
    IEnumerator RoundStarting()
    {
        m_Score = 0;
        SpawnAllContainers();
        yield return null;
    }
    IEnumerator RoundPlaying()
    {
        // CheckInput runs even while paused so the requester buttons still respond; only the timer
        // and scoring are skipped.
        while(m_PlayTime >= 1)
        {
            CheckInput();
            if (!m_pause)
            {
                m_PlayTime -= Time.deltaTime;
                // The IsPlaying check starts the warning once rather than restarting it every
                // frame in the last 10 seconds.
                if(m_PlayTime <= 10.0f && !AudioManager.Instance.IsPlaying("sfx_time_pressure"))
                {
                    AudioManager.Instance.Play("sfx_time_pressure");
                }
                SetCanvasPoints();
                foreach (var items in m_Containers)
                {
                    m_Score += items.CheckContainer();
                }
            }
            yield return null;
        }
    }
    IEnumerator RoundEnding()
    {
        AudioManager.Instance.Stop("sfx_time_pressure");
        // Hides a barrel still being dragged when time runs out.
        if (m_DraggedObject != null)
        {
            m_DraggedObject.SetActive(false);
        }
        m_FadePlane.GetComponent<Renderer>().material.color = new Color(0, 0, 0, 0.8f);
        AudioManager.Instance.Play("sfx_timeup");

        // Banks whatever points remain in each container, then empties it.
        for (int i=0;i<m_Containers.Length;i++)
        {
            m_Score += m_Containers[i].getPoints();
            m_Containers[i].Reset();
        }
        m_ContainerTexts[3].text = m_Score.ToString();
        m_ContainerTexts[4].text = TextDataManager.Instance.GetText(5);
        m_InEingabe = true;
        // A qualifying score shows the name field; any other score shows the m_Lost panel instead.
        m_newHighscore = HighScoreManager.Instance.IsHighscore(m_Score);
        m_Eingabe.transform.parent.gameObject.SetActive(true);
        m_Eingabe.gameObject.SetActive(m_newHighscore);
        m_Lost.SetActive(!m_newHighscore);
        m_scoreText.text = m_Score.ToString();
        if (m_newHighscore)
        {
            AudioManager.Instance.Play("sfx_newHighscore");
        }
        yield return StartCoroutine(WaitForInputEnd());
        if (m_newHighscore)
        {
            // AddHighscore only updates the in-memory list; writing to PlayerPrefs is done by
            // SaveHighscore.
            HighScoreManager.Instance.AddHighscore(new Highscore(m_Eingabe.text, m_Score), HighScoreManager.Instance.GetGameID());
        }
        AudioManager.Instance.Clear();
        // Loader sets Globals.index to 1 or 4 by screen orientation, so this loads scene 3 or 6.
        SceneManager.LoadSceneAsync(Globals.index+2);  
        yield return null;
    }
    private IEnumerator WaitForInputEnd()
    {
        while(m_InEingabe)
        {
            // For a highscore a submit is only accepted once a name is typed; without one, any
            // submit ends the wait.
            if(m_Eingabe.text != string.Empty||!m_newHighscore)
            {
                CheckSubmit();
            }
            yield return null;
        }
    }
    /// <summary>
    /// Container numbers are 1-based so that CheckInput can map a hit Container back to its array
    /// index by subtracting one.
    /// </summary>
    private void SpawnAllContainers()
    {
        for (int i = 0; i < m_Containers.Length; i++)
        {
            Vector3 point = m_Containers[i].m_SpawnPoint;
            m_Containers[i].m_Instance = Instantiate(m_ContainerPrefabs, point, Quaternion.identity);
            m_Containers[i].m_ContainerNumber = i+1;
            m_Containers[i].Setup();
        }      
    }
    private void ResetAllContainers()
    {
        foreach (var items in m_Containers)
        {
            items.Reset();
        }
    }
    private void SetCanvasPoints()
    {
       
        // Only the first three texts get container points, so at least three containers are
        // assumed.
        for (int i = 0; i < m_ContainerTexts.Length; i++)
        {
            
            if (i < 3)
            {   
                m_ContainerTexts[i].text = string.Empty + m_Containers[i].getPoints();
            }           
        }
        m_ContainerTexts[3].text = string.Empty + m_Score;
        m_ContainerTexts[4].text = string.Empty + Mathf.FloorToInt(m_PlayTime);
    }

    private void CheckSubmit()
    {
        if (Input.GetMouseButtonDown(0))
        {
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            RaycastHit hit;
            if (Physics.Raycast(ray, out hit))
            {
                GameObject temp = hit.transform.gameObject;
                if (temp.tag == "Submit")
                {
                    AudioManager.Instance.Play("sfx_buttonclick");
                    temp.GetComponent<ButtonImage>().Toggle();
                    m_InEingabe = false;
                }
            }
        }
        else if(m_InEingabe && Input.GetKeyDown(KeyCode.Return))
        {
            Submit();
        }
    }
    public void Submit()
    {
        AudioManager.Instance.Play("sfx_buttonclick");
        m_InEingabe = false;
    }

    /// <summary>
    /// Press, release and hold are exclusive branches per frame; GetMouseButton is also true on the
    /// press frame, but that frame takes the first branch.
    /// </summary>
    private void CheckInput()
    {
        if (Input.GetMouseButtonDown(0))
        {
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            RaycastHit hit;
            if (Physics.Raycast(ray, out hit))
            {
                GameObject temp = hit.transform.gameObject;
                // Only barrels not yet placed in a container can be picked up, and only while not
                // paused.
                if ( temp.tag == "Barrel" && temp.GetComponent<Barrel>().m_NotInContainer && !m_pause )
                {
                    AudioManager.Instance.Play("sfx_barrelclick");
                    m_DraggedObject = hit.transform.gameObject;
                    m_DraggedObject.GetComponent<BarrelMovement>().imClick = true;
                    // Layer 2 is Unity's built-in Ignore Raycast layer, so while dragging, rays
                    // pass through the barrel to the container or surface behind it.
                    m_DraggedObject.layer = 2;

                    // Raises the sorting order so the dragged barrel draws above the others.
                    foreach (var items in m_DraggedObject.GetComponentsInChildren<SpriteRenderer>())
                    {
                        items.sortingOrder = 4;
                    }
                    m_DraggedObject.GetComponentInChildren<Canvas>().sortingOrder = 4;
                    m_DraggedObject.GetComponent<SpriteRenderer>().sortingOrder = 3;
                }
                else if(hit.transform.gameObject.tag == "CB1" &&!m_pause)
                {
                    // Each CB button banks its container's current points and then empties that
                    // container.
                    hit.transform.GetComponent<ButtonImage>().Toggle();
                    m_Score += m_Containers[0].getPoints();
                    m_Containers[0].Reset();
                }
                else if (hit.transform.gameObject.tag == "CB2" && !m_pause)
                {
                    hit.transform.GetComponent<ButtonImage>().Toggle();
                    m_Score += m_Containers[1].getPoints();
                    m_Containers[1].Reset();
                }
                else if (hit.transform.gameObject.tag == "CB3" && !m_pause)
                {
                    hit.transform.GetComponent<ButtonImage>().Toggle();
                    m_Score += m_Containers[2].getPoints();
                    m_Containers[2].Reset();
                }
                else if (hit.transform.gameObject.tag == "Back")
                {
                    AudioManager.Instance.Play("sfx_buttonclick");
                    hit.transform.GetComponent<ButtonImage>().Toggle();
                    ShowRequester(RequestTyp.BackToMenu);
                }
                else if (hit.transform.gameObject.tag == "Restart")
                {
                    AudioManager.Instance.Play("sfx_buttonclick");
                    hit.transform.GetComponent<ButtonImage>().Toggle();
                    ShowRequester(RequestTyp.Restart);
                }
                else if (hit.transform.gameObject.tag == "btnYes")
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
        else if (Input.GetMouseButtonUp(0))
        {
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            RaycastHit hit;
            // A release that hits nothing, or that happens while paused, leaves m_DraggedObject
            // set.
            if (Physics.Raycast(ray, out hit)&& !m_pause)
            {
                if (hit.transform.gameObject.tag == "Container" && m_DraggedObject != null)
                {
                    int number = hit.transform.GetComponent<Container>().m_ContainerNumber - 1;
                    bool inserted = m_Containers[number].FillContainer(m_DraggedObject);
                    if (inserted)
                    {
                        AudioManager.Instance.Play("sfx_insert");
                        // Placed barrels get this fixed scale.
                        m_DraggedObject.transform.localScale = new Vector3(5.9999995f, 5.9999995f, 1f);
                        m_DraggedObject.GetComponent<BarrelMovement>().imClick = false;
                        m_DraggedObject.GetComponent<Barrel>().m_NotInContainer = false;
                        m_Containers[number].m_Instance.GetComponent<Container>().CalculatePoints();
                    }
                    else
                    {
                        AudioManager.Instance.Play("sfx_failsound");
                        m_Score += m_Containers[number].getPoints();
                        m_Containers[number].ResetWithoutFade();
                        m_Containers[number].FillContainer(m_DraggedObject);
                        m_DraggedObject.transform.localScale = new Vector3(5.9999995f, 5.9999995f, 1f);
                        m_Containers[number].m_Instance.GetComponent<Container>().CalculatePoints();
                        m_DraggedObject.GetComponent<BarrelMovement>().imClick = false;
                        m_DraggedObject.GetComponent<Barrel>().m_NotInContainer = false;
                        m_Score -= m_FailedPoints;
                        m_Score = m_Score < 0 ? 0 : m_Score;
                    }
                }
                else if (m_DraggedObject != null && !m_pause)
                {
                   // Dropped outside a container: back to the Default layer so the barrel can be
                   // clicked again.
                   m_DraggedObject.layer = 0;
                }
                if (m_DraggedObject != null&& !m_pause)
                {
                    // Failed barrels keep their sorting order; the others are pushed behind other
                    // sprites.
                    if (!m_DraggedObject.GetComponent<Barrel>().m_Failed)
                    {
                        foreach (var items in  m_DraggedObject.GetComponentsInChildren<SpriteRenderer>())
                        {
                            items.sortingOrder = -1;
                        }
                        m_DraggedObject.GetComponentInChildren<Canvas>().sortingOrder = -1;
                        m_DraggedObject.GetComponent<SpriteRenderer>().sortingOrder = -2;
                    }
                    m_DraggedObject.GetComponent<BarrelMovement>().imClick = false;
                }
                m_DraggedObject = null;
               
            }
        }
        else if (Input.GetMouseButton(0))
        {
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            RaycastHit hit;
            // The barrel follows the hit point on whatever lies behind it and keeps its own z.
            if (Physics.Raycast(ray, out hit) && m_DraggedObject != null)
            {
                Vector3 newPos = new Vector3(hit.point.x, hit.point.y, m_DraggedObject.transform.position.z);
                m_DraggedObject.transform.position = newPos;
            }
        }

    }

    /// <summary>
    /// Freezes game time and play, then shows the prompt text for the request type.
    /// </summary>
    private void ShowRequester(RequestTyp _reqTyp)
    {
        Time.timeScale = 0.0f;
        m_pause = true;

        m_currentRequest = _reqTyp;
        switch (_reqTyp)
        {
            case RequestTyp.BackToMenu:
                m_requsterTxt.text = TextDataManager.Instance.GetText(202);
                break;
            case RequestTyp.Restart:
                m_requsterTxt.text = TextDataManager.Instance.GetText(203);
                break;
            default:
                break;
        }
        m_requester.SetActive(true);
    }

    /// <summary>
    /// Time scale is restored first on both answers. No closes the prompt and resumes. Yes loads
    /// the menu scene chosen by Loader (Globals.index) or reloads the active scene.
    /// </summary>
    public void Request(bool _requst)
    {
        Time.timeScale = 1.0f;

        if (!_requst)
        {
            m_currentRequest = RequestTyp.none;
            m_requester.SetActive(false);
            m_pause = false;
            return;
        }
        
        StopCoroutine(RoundStarting());
        StopCoroutine(RoundPlaying());
        StopCoroutine(RoundEnding());
        AudioManager.Instance.Stop("sfx_time_pressure");

        switch (m_currentRequest)
        {
            case RequestTyp.BackToMenu:
                m_requester.SetActive(true);
                SceneManager.LoadScene(Globals.index);
                break;
            case RequestTyp.Restart:
                SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
                break;
            default:
                break;
        }
        m_pause = false;
        m_currentRequest = RequestTyp.none;
        m_requester.SetActive(false);
    }
}
