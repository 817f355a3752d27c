/*
 * Fills the TextMesh, or failing that the UI Text, on this object with the TextDataManager string
 * for m_textID, on Start and again whenever the object is enabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class LoadXmlText : MonoBehaviour {

    //Attributes:
    public int m_textID;


	// Use this for initialization
	void Start () {
        RefreshText();
	}
    private void OnEnable()
    {
        RefreshText();
    }
    public void RefreshText()
    {
        if (GetComponent<TextMesh>() != null)
        {
            GetComponent<TextMesh>().text = TextDataManager.Instance.GetText(m_textID);
        }
        else if (GetComponent<Text>() != null)
        {
            GetComponent<Text>().text = TextDataManager.Instance.GetText(m_textID);
        }
    }
}
