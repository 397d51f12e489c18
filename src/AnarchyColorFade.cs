/*
 * Cycles a sprite's or UI Image's colour back and forth between two colours, with each leg taking
 * duration seconds.
 */
using UnityEngine;

public class AnarchyColorFade : MonoBehaviour {

    public bool isGameobjectUIImage;
    private SpriteRenderer _spriteRenderer;
    private UnityEngine.UI.Image _imageUI;
    public Color colorStart = Color.red;
    public Color colorEnd = Color.red;
    public float duration = 1.0f;

	void Start () {
        // The flag decides which component is fetched, and Update writes only to that one.
        if (isGameobjectUIImage == false)
        {
            _spriteRenderer = GetComponent<SpriteRenderer>();
        }
        else
        {
            _imageUI = GetComponent<UnityEngine.UI.Image>();
        }
	}
	
	// Update is called once per frame
	void Update () {
        // PingPong climbs from 0 to duration and back, so t runs 0 to 1 to 0. Example: duration 1
        // at time 1.5 gives 0.5.
        float t = Mathf.PingPong(Time.time, duration) / duration;
        if (isGameobjectUIImage == false)
        {
            _spriteRenderer.color = Color.Lerp(colorStart, colorEnd, t);
        }
        else
        {
            _imageUI.color = Color.Lerp(colorStart, colorEnd, t);
        }
	}
}
