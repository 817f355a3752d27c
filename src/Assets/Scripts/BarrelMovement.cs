/*
 * Advances a tracked position right each frame. While imClick is set, the transform is not moved
 * to that position, so on release the barrel snaps to where it would have been. Failed barrels
 * spin and fall, and barrels past x = 10 are destroyed.
 */
using UnityEngine;

public class BarrelMovement : MonoBehaviour {

	public bool imClick;

	public float m_Speed;

	Barrel m_Barrel;

	Vector3 m_GhostPosition;

	// Use this for initialization
	void Start () {

		m_Barrel = this.GetComponent<Barrel>();
		m_GhostPosition = this.transform.position;
		m_Speed = Globals.barrelSpeed;
	}
	// Update is called once per frame
	void Update () {

		if(m_Barrel.m_NotInContainer && !m_Barrel.m_Failed)
		{
			GhostMove();
            if(!imClick)
            {
                Move();
			    CheckVisibility();   
            }
		}
		else
		{
			if(m_Barrel.m_Failed)
			{
				FailedMove();
			}
		}
	}

	void FailedMove()
	{
		this.transform.Rotate(0.0f, 0.0f, 420.0f * Time.deltaTime);
		// The fall is ten times the belt speed and moves in world space, so the spin does not bend
		// its path.
		this.transform.Translate(0.0f, -m_Speed * Time.deltaTime * 10.0f, 0.0f, Space.World);
	}

	void Move()
	{
		this.transform.position = m_GhostPosition;
	}

	void GhostMove()
	{
		Vector3 offset = new Vector3(m_Speed * Time.deltaTime, 0.0f, 0.0f);
		m_GhostPosition += offset;
	}

	void CheckVisibility()
	{
		if(this.transform.position.x > 10)
		{
			Destroy(this.gameObject);
		}
	}
}
