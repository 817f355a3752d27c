/*
 * Scrolls belt segments along x at the shared barrel speed, reversed when negativeSpeed is set. A
 * segment that passes its clamp is moved to the far side of its partner, so the belt seems
 * endless.
 */
using UnityEngine;

public class FliessbandMovement : MonoBehaviour {

	public float m_Speed;

	public GameObject[] m_Fließbänder;

	public bool negativeSpeed;


	public float m_PositiveClamp = 9.44f;
	public float m_NegativeClamp = -9.3f;

	// Use this for initialization
	void Start () {

		m_Speed = negativeSpeed ? -Globals.barrelSpeed : Globals.barrelSpeed;
	}

	// Update is called once per frame
	void Update ()
	{
		Vector3 offset = new Vector3(m_Speed * Time.deltaTime, 0.0f, 0.0f);

		for(int i = 0; i < m_Fließbänder.Length; i++)
		{
			GameObject line = m_Fließbänder[i];

			line.transform.Translate(offset);
		}

		for(int i = 0; i < m_Fließbänder.Length; i++)
		{
			GameObject line = m_Fließbänder[i];

			if((line.transform.localPosition.x < m_NegativeClamp && m_Speed < 0) ||
	           (line.transform.localPosition.x > m_PositiveClamp && m_Speed > 0))
			{
				// The partner is segment 1, or segment 0 for segment 1. Shifting back by twice the
				// gap mirrors the segment past the partner: at 9.5 against 0.5 the shift is 18,
				// ending at -8.5.
				int newposition = i == 1 ? 0 : 1;

				float value = 2.0f * (line.transform.position.x - m_Fließbänder[newposition].transform.position.x);
				line.transform.Translate(-value, 0.0f, 0.0f);

				// Only one segment wraps per frame.
				break;
			}
		}

	}
}
