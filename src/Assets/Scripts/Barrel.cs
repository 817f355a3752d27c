/*
 * Holds a barrel's point value, state flags, printed number and three lists of id combinations
 * that are checked against other ids. Removal fades every child renderer and the child text over
 * half a second, with a Destroy timed to fire when that fade ends.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class Barrel : MonoBehaviour {

	public enum Difficulty
	{
		Easy,
		Middle,
		Hard
	};

	public int m_Point;

	public bool m_Failed;
	public bool m_Yellow;

	public bool m_NotInContainer = true;

	public string m_Number;

    public string[] m_RedCombinations;
    public string[] m_YellowCombinations;
    public string[] m_GreenCombinations;


	// Use this for initialization
	void Start () {
	
	}

	public int Points
	{
		get { return m_Point; }
	}

	/// <summary>
	/// Returns false as soon as the id is in the red list, so true means there was no red match; an
	/// empty list always gives true.
	/// </summary>
	public bool CheckRedCombination(string id)
	{
		foreach(string val in m_RedCombinations)
		{
			if(id == val)
				return false;
		}

		return true;
	}

	public bool CheckYellowCombination(string id)
	{
		foreach(string val in m_YellowCombinations)
		{
			if(id == val)
				return true;
		}

		return false;
	}

	public void BarrelFadeAndDestroy()
	{
		StartCoroutine(BarrelFade( 0.5f));
		Destroy(this.gameObject, 0.5f);
	}

	IEnumerator BarrelFade(float fadeTime)
	{
		while(fadeTime > 0.0f)
		{
			fadeTime -= Time.deltaTime;

			// mesh color
			Color oldColor = this.GetComponent<Renderer>().material.color;
			Color newColor = new Color(oldColor.r, oldColor.g, oldColor.b, oldColor.a - Time.deltaTime*2);

			foreach(Renderer ren in this.GetComponentsInChildren<Renderer>())
			{
				oldColor = ren.material.color;
				// Alpha drops by twice the frame time each frame, so over the 0.5 second loop it
				// falls by about 1, from opaque to clear.
				newColor = new Color(oldColor.r, oldColor.g, oldColor.b, oldColor.a - Time.deltaTime*2);
				ren.material.color = newColor;
			}

			// numeric color
			Color oldTextColor = this.GetComponentInChildren<Text>().color;
			Color newTextColor = new Color(oldTextColor.r, oldTextColor.g, oldTextColor.b, oldTextColor.a - Time.deltaTime*2);
			this.GetComponentInChildren<Text>().color = newTextColor;

			yield return null;
		}
	}
}
