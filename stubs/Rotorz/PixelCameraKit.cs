// Stand-in for Rotorz' PixelCameraKit: the main camera's view size in world units and its place.
using UnityEngine;

namespace Rotorz.PixelCameraKit
{
	public class PixelCamera : MonoBehaviour
	{
		public static PixelCamera MainInstance { get; private set; }

		void Awake() { MainInstance = this; }

		public Vector2 ViewportSizeInWorld
		{
			get
			{
				Camera camera = GetComponent<Camera>();
				float height = camera.orthographicSize * 2f;
				return new Vector2(height * camera.aspect, height);
			}
		}

		public Vector3 Position
		{
			get { return transform.position; }
			set { transform.position = value; }
		}
	}
}
