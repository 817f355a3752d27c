/*
 * Wraps one Container instance. Setup must run first, because it fetches the Container and passes
 * it the number. Each barrel the Container accepts raises the count.
 */
using UnityEngine;

[System.Serializable]
public class ContainerManager {


	public Vector3 m_SpawnPoint;
	[HideInInspector]
	public GameObject m_Instance;

	[HideInInspector]
	public int m_Count;

	Container m_ContainerScript;

	[HideInInspector]
	public int m_ContainerNumber;

	// Use this for initialization
	public void Setup () {

		m_ContainerScript = m_Instance.GetComponent<Container>();
		m_ContainerScript.m_ContainerNumber = m_ContainerNumber;
	}

	public bool FillContainer(GameObject barrel)
	{
		if(m_ContainerScript.FillWithBarrel(barrel))
		{
			m_Count++;
			return true;
		}

		return false;
	}

	public void Reset()
	{
		m_Count = 0;
		m_ContainerScript.ClearContainer();
	}

	public void ResetWithoutFade()
	{
		m_Count = 0;
		m_ContainerScript.ClearContainerWithoutFade();
	}

	public int CheckContainer()
	{

		// At index 8 or more the points are read before Reset clears the container and the count;
		// below that, 0 is returned.
		if(m_ContainerScript.m_Index >= 8)
		{
			int points =  m_ContainerScript.GetPoints();
			Reset();
			return points;
		}

		return 0;
	}

	public int getPoints()
	{
		return m_ContainerScript.GetPoints();
	}
}
