/*
 * Cycles a sprite's or UI Image's colour between two colours like a plain fade, but shifts the
 * cycle length by timeChange on every frame.
 */
using UnityEngine;

public class AnarchyColorFadeTimeChange : MonoBehaviour {

    public bool isGameobjectUIImage;
    private SpriteRenderer _spriteRenderer;
    private UnityEngine.UI.Image _imageUI;
    public Color colorStart = Color.red;
    public Color colorEnd = Color.red;
    public float duration = 1.0f;
    public float timeChange = -0.0001f;

	void Start () {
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
        // t runs 0 to 1 to 0 over one back-and-forth cycle of length duration each way.
        float t = Mathf.PingPong(Time.time, duration) / duration;
        // Changed per frame, not per second. At 60 frames a second the default removes 0.006
        // seconds each second, and it takes about 10000 frames to go from 1 down to one frame's
        // length, where it stays.
        duration = Mathf.Max(duration + timeChange, Time.deltaTime);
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
