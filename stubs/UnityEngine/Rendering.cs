// Stand-ins for Unity's renderers, camera, particles and text: they keep state for others to read.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Sprite : Object { }

	public class Material : Object { }

	public class RenderTexture : Object { }

	public class Renderer : Component
	{
		[SerializeField] bool m_Enabled = true;
		[SerializeField] Material m_Material;

		public bool enabled
		{
			get { return m_Enabled; }
			set { m_Enabled = value; }
		}

		public Material sharedMaterial
		{
			get { return m_Material; }
			set { m_Material = value; }
		}
	}

	public class SpriteRenderer : Renderer
	{
		[SerializeField] Color m_Color = Color.white;
		[SerializeField] Sprite m_Sprite;

		public Color color
		{
			get { return m_Color; }
			set { m_Color = value; }
		}

		public Sprite sprite
		{
			get { return m_Sprite; }
			set { m_Sprite = value; }
		}
	}

	public class LineRenderer : Renderer
	{
		[SerializeField] Vector3[] m_Positions = new Vector3[2];

		public void SetPosition(int index, Vector3 position) { m_Positions[index] = position; }

		public Vector3 GetPosition(int index) { return m_Positions[index]; }
	}

	public class TrailRenderer : Renderer { }

	public class Camera : Behaviour
	{
		[SerializeField] float m_OrthographicSize = 5f;

		public float orthographicSize
		{
			get { return m_OrthographicSize; }
			set { m_OrthographicSize = value; }
		}

		public float aspect { get { return Screen.width / (float)Screen.height; } }

		public static Camera main
		{
			get
			{
				foreach (Camera camera in Host.All<Camera>())
				{
					if (camera.isActiveAndEnabled && camera.CompareTag("MainCamera")) return camera;
				}
				return null;
			}
		}

		public Vector3 ScreenToViewportPoint(Vector3 position)
		{
			return new Vector3(position.x / Screen.width, position.y / Screen.height, position.z);
		}

		/// <summary>
		/// This always uses orthographic math from orthographicSize, whatever the camera; Unity
		/// uses a perspective projection for a perspective camera.
		/// </summary>
		public Vector3 ViewportToWorldPoint(Vector3 position)
		{
			float height = m_OrthographicSize * 2f;
			return transform.position
				+ transform.right * ((position.x - 0.5f) * height * aspect)
				+ transform.up * ((position.y - 0.5f) * height)
				+ transform.forward * position.z;
		}
	}

	public class ParticleSystem : Component
	{
		[NonSerialized] internal int emitted;

		/// <summary>
		/// Only a counter grows; no particles exist here, unlike Unity's Emit.
		/// </summary>
		public void Emit(int count) { emitted += count; }
	}

	public class TextMesh : Component
	{
		[SerializeField] string m_Text = "";

		public string text
		{
			get { return m_Text; }
			set { m_Text = value; }
		}
	}
}
