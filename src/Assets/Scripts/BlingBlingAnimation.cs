/*
 * Plays a sprite sheet's frames once, advancing one frame after each wait of time seconds through
 * a coroutine that calls itself. Each enable restarts the sequence at frame zero.
 */
using UnityEngine;
using System.Collections;

public class BlingBlingAnimation : MonoBehaviour 
{
    
    private float time = 0.0f;

    private SpriteRenderer spr;
    private Sprite[] sprites;
    private int frameToSelect = 0;

	void Start () 
    {
        spr = this.GetComponent<SpriteRenderer>();
        sprites = Resources.LoadAll<Sprite>("sprites_fass_fx");
        frameToSelect = 0;
        time = 0.1f;
    }

    void OnEnable()
    {
        frameToSelect = 0;
        StartCoroutine(UpdateFrame());
    }

    void Update()
    {
        this.spr.sprite = sprites[frameToSelect];
    }

    IEnumerator UpdateFrame()
    {
        yield return new WaitForSeconds(time);
        frameToSelect++;
        // Recursion ends when the index reaches the last frame, which Update then keeps showing.
        if(frameToSelect < sprites.Length-1)
            yield return UpdateFrame();
    }
}
