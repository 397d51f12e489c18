/*
 * Gives two renderers sprites taken from the same random index of two parallel sprite arrays, so
 * the pair always matches.
 */
using UnityEngine;

public class SwapRandomMatchingImages : MonoBehaviour {

    [SerializeField]
    protected SpriteRenderer changeSprite1;

    [SerializeField]
    protected SpriteRenderer changeSprite2;

    [SerializeField]
    protected Sprite[] RandomSpritesSet1;

    [SerializeField]
    protected Sprite[] RandomSpritesSet2;

    // Use this for initialization
    void Start()
    {
        // Limiting the range to the shorter array keeps the index valid in both; e.g. lengths 4
        // and 6 give an index from 0 to 3.
        int maxSprites = Mathf.Min(RandomSpritesSet1.Length, RandomSpritesSet2.Length);
        int spriteIndex = Random.Range(0, maxSprites);
        changeSprite1.sprite = RandomSpritesSet1[spriteIndex];
        changeSprite2.sprite = RandomSpritesSet2[spriteIndex];
    }

}
