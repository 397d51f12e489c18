/*
 * Holds a render texture, a second camera and a plane with its material, and destroys them all
 * when this component is destroyed.
 */
using UnityEngine;
using Rotorz.PixelCameraKit;

[RequireComponent(typeof(Camera))]

public class Pixelizer : MonoBehaviour {	
	//Public variables
	[SerializeField] protected int m_pixelWidth = 320;
	[SerializeField] protected int m_pixelHeight = 240;
	[SerializeField] protected float m_aspect = 1.333f;
	
	//Private variables
	[HideInInspector, SerializeField] protected RenderTexture m_renderTexture;
	[HideInInspector, SerializeField] protected Camera m_remoteCamera;
	[HideInInspector, SerializeField] protected GameObject m_remotePlane;
	
	void OnDestroy ()
	{
		Clear();
	}

	void Clear ()
	{
		// The material goes first, since it is reached through the plane, which must still exist.
		if(m_remotePlane && m_remotePlane.GetComponent<Renderer>()) DestroyImmediate(m_remotePlane.GetComponent<Renderer>().sharedMaterial);
		if(m_remotePlane) DestroyImmediate(m_remotePlane.gameObject);
		if(m_renderTexture) DestroyImmediate(m_renderTexture);
		if(m_remoteCamera) DestroyImmediate(m_remoteCamera.gameObject);
	}
	
}
