/*
 * Fades this object's material to opaque black, then clears the audio and loads the scene after
 * Globals.index in build order.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class BlackFade : MonoBehaviour 
{
    private float m_Transparency;

    // Use this for initialization
    void Start () 
    {
    
    }
    
    // Update is called once per frame
    void Update () 
    {
        // Alpha grows by elapsed seconds, so the fade takes about one second at any frame rate.
        m_Transparency += Time.deltaTime;

        Color tmp = new Color(0.0f, 0.0f, 0.0f, m_Transparency);

        GetComponent<Renderer>().material.color = tmp;

        if (m_Transparency >= 1.0f)
        {
            AudioManager.Instance.Clear();
            SceneManager.LoadScene(Globals.index + 1);
        }
    }
}
