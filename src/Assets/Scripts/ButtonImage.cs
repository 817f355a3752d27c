/*
 * Drives a button's look by swapping its sprite between a pressed and a not-pressed image, on the
 * SpriteRenderer if there is one and otherwise on a UI Image. Toggle gives a short press flash,
 * while ChangeState holds the pressed look and also saves a setting. For a button tagged Language,
 * the setting is the language, and every LoadXmlText is refreshed. For any other button, it is the
 * play time. Toggle buttons report clicks to a ToggleChange on a parent object, passing the ID
 * given by SetBtnID.
 */
using UnityEngine;
using System.Collections;

public class ButtonImage : MonoBehaviour 
{
    public Sprite m_pressed;
    public bool m_isToggleButton = false;

    public Sprite m_notPressed;
    private bool m_isToggle = false;

    private ToggleChange m_changeState;
    /// <summary>
    /// Saved under "PlayTime" when this button is switched on and it is not a language button.
    /// </summary>
    public int m_playTime = 60;
    public string m_language = string.Empty;
    private int m_btnID = -1;
	/// <summary>
	/// If no resting sprite was assigned, the sprite shown at start becomes the resting image that
	/// OnDisable, ToggleRoutine and ChangeState(false) restore.
	/// </summary>
	void Start () 
    {
        if (m_notPressed == null)
        {
            if (GetComponent<SpriteRenderer>())
            {
                m_notPressed = GetComponent<SpriteRenderer>().sprite;
            }
            else if (GetComponent<UnityEngine.UI.Image>())
            {
                m_notPressed = GetComponent<UnityEngine.UI.Image>().sprite;
            }
        }

        // Looked up once here. OnMouseDown uses it for toggle buttons, so those need a
        // ToggleChange on this object or a parent.
        m_changeState = this.GetComponentInParent<ToggleChange>();
    }

    /// <summary>
    /// Puts the resting sprite back so a hidden button does not show up pressed when it is shown
    /// again.
    /// </summary>
    void OnDisable()
    {
        if (GetComponent<SpriteRenderer>())
        {
            GetComponent<SpriteRenderer>().sprite = m_notPressed;
        }
        else if (GetComponent<UnityEngine.UI.Image>())
        {
            GetComponent<UnityEngine.UI.Image>().sprite = m_notPressed;
        }
    }

    public void Toggle()
    {
        StartCoroutine(ToggleRoutine());
    }

    /// <summary>
    /// Shows the pressed sprite for 0.1 seconds of scaled time, then the resting one. It does not
    /// check m_isToggle, so it also clears a held pressed look.
    /// </summary>
    IEnumerator ToggleRoutine()
    {
        if (GetComponent<SpriteRenderer>())
        {
            GetComponent<SpriteRenderer>().sprite = m_pressed;
        }
        else if (GetComponent<UnityEngine.UI.Image>())
        {
            GetComponent<UnityEngine.UI.Image>().sprite = m_pressed;
        }

        yield return new WaitForSeconds(0.1f);

        if (GetComponent<SpriteRenderer>())
        {
            GetComponent<SpriteRenderer>().sprite = m_notPressed;
        }
        else if (GetComponent<UnityEngine.UI.Image>())
        {
            GetComponent<UnityEngine.UI.Image>().sprite = m_notPressed;
        }

    }

    /// <summary>
    /// Needs a collider to fire. It reacts only to the left button on toggle buttons, and the ID
    /// stays -1 until SetBtnID is called.
    /// </summary>
    void OnMouseDown()
    {
        if (Input.GetMouseButtonDown(0) && m_isToggleButton)
            m_changeState.ChangeToggleBtn(m_btnID);
    }


    /// <summary>
    /// Switching on saves a setting. A Language-tagged button with an empty m_language falls to the
    /// else branch and stores m_playTime instead. Switching off only restores the sprite and leaves
    /// saved settings unchanged.
    /// </summary>
    public void ChangeState(bool _toggle)
    {
        m_isToggle = _toggle;

        if (m_isToggle)
        {

            if (GetComponent<SpriteRenderer>())
            {
                GetComponent<SpriteRenderer>().sprite = m_pressed;
            }
            else if (GetComponent<UnityEngine.UI.Image>())
            {
                GetComponent<UnityEngine.UI.Image>().sprite = m_pressed;
            }

            if (this.transform.tag == "Language" && m_language != string.Empty)
            {
                PlayerPrefs.SetString("Language", m_language);
                Globals.Language = m_language;
                foreach(LoadXmlText text in FindObjectsOfType<LoadXmlText>())
                {
                    text.RefreshText();
                }
            }
            else
            {
                PlayerPrefs.SetInt("PlayTime", m_playTime);
                Globals.playTime = m_playTime;
            }
        }
        else
        {
            if (GetComponent<SpriteRenderer>())
            {
                GetComponent<SpriteRenderer>().sprite = m_notPressed;
            }
            else if (GetComponent<UnityEngine.UI.Image>())
            {
                GetComponent<UnityEngine.UI.Image>().sprite = m_notPressed;
            }
        }
    }

    public void SetBtnID(int _id)
    {
        m_btnID  = _id;
    }
}
