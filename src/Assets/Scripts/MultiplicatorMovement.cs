/*
 * Hides itself on Awake. Reset shows it again at its starting position with full alpha. While
 * active it rises at m_speed and loses one unit of alpha per second, fading out in about a second.
 */
using UnityEngine;
using UnityEngine.UI;

public class MultiplicatorMovement : MonoBehaviour
{
    public float m_speed;
    private Vector3 m_position;
	// Use this for initialization
	void Awake ()
    {
        gameObject.SetActive(false);
        m_position = transform.position;
	}
	
	// Update is called once per frame
	void Update ()
    {
        transform.Translate(0, Time.deltaTime * m_speed, 0);
        Color color = GetComponent<Text>().color;
        GetComponent<Text>().color = new Color(color.r, color.g, color.b,color.a - Time.deltaTime);
    }

    public void Reset()
    {
        Color color = this.GetComponent<Text>().color;
        GetComponent<Text>().color = new Color(color.r, color.g, color.b, 1);
        this.gameObject.SetActive(true);
        transform.position = m_position;
    }
}
