using UnityEngine;

public class FadeOut : MonoBehaviour {

	private float m_Transparency;

	// Use this for initialization
	void Start () {

		m_Transparency = 1.0f;
	}
	
	// Update is called once per frame
	void Update () {

		m_Transparency -= Time.deltaTime;

		Color color = new Color(0.0f, 0.0f, 0.0f, m_Transparency);
		this.GetComponent<Renderer>().material.color = color;
		
		if(m_Transparency <= 0.0f)
			this.enabled = false;
	}
}
