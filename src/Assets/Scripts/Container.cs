/*
 * Holds up to eight barrels as child objects, placed at preset local slots. FillWithBarrel accepts
 * a barrel only if every barrel already inside passes the red check for its number and no yellow
 * match goes over the limit, then reparents it into the next slot. CalculatePoints caches a score
 * that GetPoints returns. The two clear methods empty the container, either by fading the barrels
 * or by destroying them at once with a red flash.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Container : MonoBehaviour {

	/// <summary>
	/// Next free slot and count of placed barrels. It indexes m_LocalPositions, so that array needs
	/// at least eight entries.
	/// </summary>
	[HideInInspector]
	public int m_Index;
	public int m_ContainerNumber;

	int m_Points;

	int m_Multiplicator;

	// wo die jeweiligen barrel absetzen soll
	public Vector3[] m_LocalPositions = new Vector3[8];


	// Use this for initialization
	void Start () {

		m_Multiplicator = 0;
	}

	public bool FillWithBarrel(GameObject barrel)
	{
		if(m_Index >= 8)
			return false;

		// An empty container has no children to object, so the first barrel always passes this
		// check.
		if(CheckRedCombination(barrel.GetComponent<Barrel>().m_Number))
		{
			bool ok;
			// If no yellow match is found, the barrel is placed normally. If a match is found but
			// ok is false, the point limit was exceeded and the barrel is refused.
			if(CheckYellowCombination(barrel, out ok))
			{
				if(ok == false)
					return false;
				else
				{
					// Bei Bedarf Animation starten lassen
					barrel.GetComponent<YellowBarrelAnim>().enabled = true; 
				}
			}

			barrel.transform.parent = this.transform;
			barrel.transform.localPosition = m_LocalPositions[m_Index];
			barrel.GetComponent<Barrel>().m_NotInContainer = false;

			m_Index++;
			m_Multiplicator++;

			return true;
		}

		return false;
	}

	/// <summary>
	/// Every child must carry a Barrel, or GetComponent returns null here.
	/// </summary>
	bool CheckRedCombination(string id)
	{
		foreach(Transform child in this.gameObject.transform)
		{
			if(!child.GetComponent<Barrel>().CheckRedCombination(id))
				return false;
		}

		return true;
	}


	/// <summary>
	/// GetComponentInChildren&lt;Transform&gt; finds this object's own transform, so the loop
	/// covers its direct children. The index and points reset at once, while the barrels stay until
	/// their fade ends.
	/// </summary>
	public void ClearContainer()
	{
		AudioManager.Instance.Play("sfx_containerClear");
		m_Index = 0;

		foreach(Transform child in GetComponentInChildren<Transform>())
		{
			child.GetComponent<Barrel>().BarrelFadeAndDestroy();
		}

		m_Multiplicator = 0;
		m_Points = 0;
	}

	/// <summary>
	/// Covers this object and all its descendants, and destroys every one except the container
	/// itself. Restarting Fail makes repeated failures start the flash again.
	/// </summary>
	public void ClearContainerWithoutFade()
	{
		m_Index = 0;

		foreach(Transform child in GetComponentsInChildren<Transform>())
		{
			child.parent = null;

			if(child != this.transform)
				Destroy(child.gameObject);
		}

		m_Multiplicator = 0;
		m_Points = 0;


		StopAllCoroutines();
		StartCoroutine(Fail());
	}

	IEnumerator Fail()
	{
		float timer = 0.0f;
		// Lerp clamps its factor, so a timer that passes 1 still ends on plain white.
		while(timer < 1.0f)
		{
			timer += Time.deltaTime;
			GetComponent<SpriteRenderer>().color = Color.Lerp(Color.red, Color.white, timer);
			yield return null;
		}
	}

	public int GetPoints()
	{
		return m_Points;
	}

	/// <summary>
	/// Sum of the barrel points times the number of barrels, e.g. barrels worth 100, 50 and 50 give
	/// 200 × 3 = 600.
	/// </summary>
	public void CalculatePoints()
	{
		m_Points = 0;
		foreach(Transform child in this.gameObject.transform)
		{
			m_Points += child.GetComponent<Barrel>().Points;
		}

		m_Points *= this.gameObject.transform.childCount;
	}



    /// <summary>
    /// Collects the barrels already inside that match the new number, plus those already marked
    /// yellow. Any match gives 200, plus 200 for each collected barrel with a listed number, and
    /// the move is allowed up to 1000. For example, four listed barrels give 200 + 800 = 1000 and
    /// pass, while five give 1200 and are refused. The new barrel is not a child yet, so it is not
    /// counted. The return value says whether a match occurred, and ok says whether it was allowed.
    /// </summary>
    public bool CheckYellowCombination(GameObject barrel, out bool ok)
    {
        ok = false;
        bool bolYellow = false;
        string id = barrel.GetComponent<Barrel>().m_Number;
        List<Barrel> allYellow = new List<Barrel>();

        int yellowPoints = 0;

        foreach (Barrel coolbarrel in this.GetComponentsInChildren<Barrel>())
        {
            if (coolbarrel.CheckYellowCombination(id))
            {
                bolYellow = true;
                allYellow.Add(coolbarrel);
            }
            else if (coolbarrel.m_Yellow == true)
            {
                allYellow.Add(coolbarrel);
            }
        }

        if (bolYellow)
        {
			yellowPoints += 200;
			
			foreach(Barrel b in allYellow)
			{
				if(b.m_Number == "5.1B" ||
				   b.m_Number == "6.1A" ||
				   b.m_Number == "6.1B" ||
				   b.m_Number == "3" ||
				   b.m_Number == "10" ||
				   b.m_Number == "8A")
				{
					yellowPoints += 200;
				}
			}
			
			if(yellowPoints <= 1000)
			{
				barrel.GetComponent<Barrel>().m_Yellow = true;
				foreach(Barrel barr in allYellow)
				{
					barr.m_Yellow = true;
					barr.GetComponent<YellowBarrelAnim>().enabled = true;
				}
				ok = true;
			}
        }
		
		return bolYellow;
    }
}
