/*
 * Shows and flips a mute setting kept in PlayerPrefs under "mute" as a "True" or "False" string,
 * using the off sprite while muted.
 */
using UnityEngine;

public class SpriteSwitch : MonoBehaviour {

	public Sprite m_ToggleOn;
	public Sprite m_ToggleOff;
	
	void Start()
	{	
		// A missing key reads as "false", so the toggle starts on; Boolean.Parse ignores case.
		bool isMute = System.Boolean.Parse(PlayerPrefs.GetString("mute", "false"));

		if(isMute)
		{
			GetComponent<SpriteRenderer>().sprite = m_ToggleOff;
		}
		else
		{
			GetComponent<SpriteRenderer>().sprite = m_ToggleOn;
		}
	}
	
	public void Toggle()
	{
		// The sprite now shown, not the saved value, decides which state comes next.
		if(GetComponent<SpriteRenderer>().sprite == m_ToggleOn)
		{
			PlayerPrefs.SetString("mute", true.ToString());
			GetComponent<SpriteRenderer>().sprite = m_ToggleOff;
		}
		else
		{
			PlayerPrefs.SetString("mute", false.ToString());
			GetComponent<SpriteRenderer>().sprite = m_ToggleOn;
		}

		PlayerPrefs.Save();
	}
}
