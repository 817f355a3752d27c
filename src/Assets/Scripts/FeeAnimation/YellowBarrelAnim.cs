/*
 * Plays a sprite sequence once: a coroutine started on enable raises the frame index after each
 * wait, and Update shows the sprite at that index.
 */
using UnityEngine;
using System.Collections;

public class YellowBarrelAnim : MonoBehaviour {
	
	float time;
	SpriteRenderer spr;
	Sprite[] sprites;
	int frameToSelect;
	
	void Start()
	{
		spr = GetComponent<SpriteRenderer>();
		
		sprites = Resources.LoadAll<Sprite>("sprites_fass_fx_257");
		
		frameToSelect = 0;
		
		time = 0.1f;
	}
	
	void OnEnable()
	{
		StartCoroutine(UpdateFrame());
	}
	
	void Update()
	{
		spr.sprite = sprites[frameToSelect];
	}
	
	IEnumerator UpdateFrame()
	{
		yield return new WaitForSeconds(time);
		frameToSelect++;
		// With 4 sprites, the index goes to 1, 2, then 3 and stops there, leaving the last sprite
		// shown.
		if(frameToSelect < sprites.Length - 1)
		{
			yield return UpdateFrame();
		}
	}
}
