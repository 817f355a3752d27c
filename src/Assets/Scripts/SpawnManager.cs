/*
 * Spawns random barrel prefabs under one "barrelRoot" object: five at start, spaced along x, then
 * one at the spawner each time m_SpawnTime seconds have passed.
 */
using UnityEngine;

public class SpawnManager : MonoBehaviour
{
    public GameObject[] m_Faesser;
    public float m_SpawnTime;

    private float m_timer;
    private GameObject m_Go;
    private GameObject m_Root;

    // Use this for initialization
    void Start ()
    {
        m_Root = new GameObject("barrelRoot");

        m_SpawnTime = Globals.barrelSpawnTime;
        m_timer = m_SpawnTime;
        for (int i = 1; i < 6;i++)
        {
            int index = Random.Range(0, m_Faesser.Length);
            m_Go = Instantiate(m_Faesser[index], this.transform.position, Quaternion.identity);
            // Spacing is spawn interval times speed; with the defaults 1.3333 × 1.5 ≈ 2, the five
            // start barrels sit at about +2, +4, +6, +8 and +10 on x.
            m_Go.transform.localPosition = transform.position + new Vector3(Globals.barrelSpawnTime * Globals.barrelSpeed, 0, 0) * i;
            m_Go.transform.parent = m_Root.transform;
        }
	}
	
	// Update is called once per frame
	void Update ()
    {
        m_timer += Time.deltaTime;
        if(m_timer >= m_SpawnTime)
        {
            // The timer resets to 0 rather than subtracting the interval, so any overshoot past
            // m_SpawnTime is dropped.
            m_timer = 0;
            int index = Random.Range(0, m_Faesser.Length);
            m_Go = Instantiate(m_Faesser[index], this.transform.position, Quaternion.identity);
            m_Go.transform.localPosition = transform.position;
            m_Go.transform.parent = m_Root.transform;
        }
	}
}
