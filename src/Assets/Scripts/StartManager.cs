/*
 * Runs the start menu by casting a ray from the mouse every frame and acting on a left click
 * according to the tag of the collider it hits. Depending on the tag, a click shows a fade plane,
 * quits, toggles mute, opens or closes the help or settings panel, loads a scene or asks to delete
 * scores. The help panel is a set of pages shown one at a time. m_HelperIndex is the page number
 * that the arrow branch moves, HelperToggle displays and ToggleView resets to 0. The two structs
 * at the end only hold data.
 */
using UnityEngine;
using Dralavia.Xml;

using UnityEngine.SceneManagement;

public class StartManager : MonoBehaviour {
    public GameObject m_Logo;
    public GameObject m_MainMenu;

    public GameObject m_HelperObject;
    public GameObject m_SettingsObject;
    public GameObject[] m_HelperViews;
    public GameObject m_FadePlane;

    public GameObject m_ButtonBack;
    public GameObject m_ButtonNext;

    public UnityEngine.UI.Text m_PageCount;

    public ToggleChange m_settingsTogglePlayTime;
    public ToggleChange m_settingsToggleLanguage;

    /// <summary>
    /// Zero-based help page shown; the arrow handling keeps it between 0 and m_HelperViews.Length -
    /// 1.
    /// </summary>
    private int m_HelperIndex;

    // Use this for initialization
    private void Start() {
        AudioManager.Instance.Stop("sfx_time_pressure");
    }
	
	// Update is called once per frame
	private void Update() {
        CheckInput();
    }

    private void CheckInput() {
        // The ray goes from the main camera through the cursor, so a click counts only when it
        // lands on a collider.
        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        RaycastHit hit;

        if (Physics.Raycast(ray, out hit)) {
            if (Input.GetMouseButtonDown(0)) {
                if (hit.transform.tag == "Start") {
                    AudioManager.Instance.Play("sfx_buttonclick");
                    hit.transform.GetComponent<ButtonImage>().Toggle();

                    // Start only activates the fade plane here; this branch loads no scene.
                    m_FadePlane.SetActive(true);
                }
                else if (hit.transform.tag == "Hilfe" || hit.transform.tag == "Back") {
                    AudioManager.Instance.Play("sfx_buttonclick");
                    // Help and Back share ToggleView, which flips visibility, so one handler both
                    // opens and closes help.
                    ToggleView();
                }
                else if (hit.transform.tag == "Close") {
                    AudioManager.Instance.Play("sfx_buttonclick");
                    hit.transform.GetComponent<ButtonImage>().Toggle();

                    m_FadePlane.SetActive(true);
                    // Application.Quit has no effect when running inside the Unity editor.
                    Application.Quit();
                }
                else if(hit.transform.tag == "Sound") {
                    AudioManager.Instance.ToggleMute();
                    AudioManager.Instance.Play("msc_faesser_v2");
                    AudioManager.Instance.Play("sfx_buttonclick");
                    hit.transform.GetComponent<AudioSwitch>().Toggle();
                }
                else if(hit.transform.tag == "HelpToggle") {
                    AudioManager.Instance.Play("sfx_buttonclick");
                    hit.transform.GetComponent<ButtonImage>().Toggle();

                    // The object name picks the direction: "ArrowNext" goes forward and any other
                    // HelpToggle object goes back. For example, with 3 pages at index 1, Next
                    // moves to 2, which is Length - 1, so Next is greyed to half alpha and its
                    // collider is disabled so it can't be hit again.
                    if (hit.transform.gameObject.name == "ArrowNext") {
                        // Leaving page 0 re-enables the Back arrow, which ToggleView leaves
                        // disabled.
                        if (m_HelperIndex == 0) {
                            m_ButtonBack.GetComponent<SpriteRenderer>().color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
                            m_ButtonBack.GetComponent<BoxCollider>().enabled = true;
                        }

                        if (m_HelperIndex < (m_HelperViews.Length - 1)) {
                            m_HelperIndex += 1;

                            if (m_HelperIndex == m_HelperViews.Length - 1) {
                                m_ButtonNext.GetComponent<SpriteRenderer>().color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
                                m_ButtonNext.GetComponent<BoxCollider>().enabled = false;
                            }
                        }
                    } else {
                        // Leaving the last page re-enables Next. Stepping down to index 0 greys
                        // out and disables Back.
                        if (m_HelperIndex == m_HelperViews.Length - 1) {
                            m_ButtonNext.GetComponent<SpriteRenderer>().color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
                            m_ButtonNext.GetComponent<BoxCollider>().enabled = true;
                        }

                        if (m_HelperIndex > 0) {
                            m_HelperIndex -= 1;

                            if (m_HelperIndex == 0) {
                                m_ButtonBack.GetComponent<SpriteRenderer>().color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
                                m_ButtonBack.GetComponent<BoxCollider>().enabled = false;
                            }
                        }
                    }

                    // The label is one-based, so index 2 of 3 pages shows "3/3".
                    m_PageCount.text = (m_HelperIndex + 1) + "/" + m_HelperViews.Length;
                    HelperToggle();
                }
                else if (hit.transform.tag == "Highscore") {
                    AudioManager.Instance.Play("sfx_buttonclick");
                    hit.transform.GetComponent<ButtonImage>().Toggle();

                    AudioManager.Instance.Clear();

                    // AudioManager is cleared before loading the scene numbered Globals.index + 2.
                    SceneManager.LoadScene(Globals.index + 2);
                }
                else if (hit.transform.tag == "Settings" || hit.transform.tag == "SetBack") {
                    AudioManager.Instance.Play("sfx_buttonclick");
                    ToggleViewSettings();
                }
                else if(hit.transform.tag == "DelScore") {
                    AudioManager.Instance.Play("sfx_buttonclick");
                    hit.transform.GetComponent<ButtonImage>().Toggle();

                    // Scores are not deleted here; only a DeleteAllScoreList requester is shown.
                    CRequesterDialog.Instance.ShowRequester(GameManager.RequestTyp.DeleteAllScoreList, -1);
                }
            }
        }
    }

    /// <summary>
    /// Flips the menu, logo and help panel, and always resets to page 0 with Back disabled and Next
    /// enabled, on close as well as open. It needs at least one help view, or indexing element 0
    /// throws.
    /// </summary>
    private void ToggleView() {
        m_MainMenu.SetActive(!m_MainMenu.activeSelf);
        m_Logo.SetActive(!m_Logo.activeSelf);
        m_HelperObject.SetActive(!m_HelperObject.activeSelf);

        for (int i = 0; i < m_HelperViews.Length; i++) {
            m_HelperViews[i].SetActive(false);
        }

        m_HelperViews[0].SetActive(true);
        m_HelperIndex = 0;
        m_PageCount.text = "1/" + m_HelperViews.Length;

        m_ButtonBack.GetComponent<SpriteRenderer>().color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
        m_ButtonBack.GetComponent<BoxCollider>().enabled = false;
        m_ButtonNext.GetComponent<SpriteRenderer>().color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
        m_ButtonNext.GetComponent<BoxCollider>().enabled = true;
    }

    /// <summary>
    /// Hides every page and then shows only the one at m_HelperIndex.
    /// </summary>
    private void HelperToggle() {
        foreach (GameObject view in m_HelperViews) {
            view.SetActive(false);
        }
        m_HelperViews[m_HelperIndex].SetActive(true);
    }

    /// <summary>
    /// Works like ToggleView for settings. Both toggles get OnOpenSettings on every call, whether
    /// the panel is opening or closing.
    /// </summary>
    private void ToggleViewSettings() {
        m_MainMenu.SetActive(!m_MainMenu.activeSelf);
        m_Logo.SetActive(!m_Logo.activeSelf);
        m_settingsTogglePlayTime.OnOpenSettings();
        m_settingsToggleLanguage.OnOpenSettings();
        m_SettingsObject.SetActive(!m_SettingsObject.activeSelf);
    }
}

/// <summary>
/// A plain record with an id, a name, a System.Type and separate string, int and float value
/// fields; nothing links the type to the value fields.
/// </summary>
public struct CGlobalValue {
    public int id;
    public string name;
    public System.Type type;
    public string valueString;
    public int valueInt;
    public float valueFloat;
}

public struct TextValue {
    public int id;
    public string text;
}
