/*
 * Assigns one sprite, picked uniformly from RandomSprites, to the target renderer when the object
 * starts.
 */
using UnityEngine;

public class SwapRandomImage : MonoBehaviour {

    [SerializeField]
    protected SpriteRenderer thisSprite;

    [SerializeField]
    protected Sprite[] RandomSprites;

	// Use this for initialization
	void Start () {
        thisSprite.sprite = RandomSprites[(Random.Range(0, RandomSprites.Length))];
	}
	
}
