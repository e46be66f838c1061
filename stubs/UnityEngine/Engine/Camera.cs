// Stand-in of the Unity engine API (UnityEngine.Camera, CameraClearFlags): no rendering, but the
// real projection between world, viewport and screen (camera looks along +z of its transform, screen origin bottom-left).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum CameraClearFlags { Skybox = 1, Color = 2, SolidColor = 2, Depth = 3, Nothing = 4 }



	public sealed class Camera : Behaviour
	{
		internal static void Reset() { s_Current = null; }
		static Camera s_Current;

		public float fieldOfView { get; set; } = 60f;
		public bool orthographic { get; set; }
		public float orthographicSize { get; set; } = 5f;
		public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.Skybox;
		public float depth { get; set; }
		public Rect rect { get; set; } = new Rect(0, 0, 1, 1);
		float m_Aspect = -1f;
		public float aspect { get { return m_Aspect > 0 ? m_Aspect : (float)pixelWidth / pixelHeight; } set { m_Aspect = value; } }
		public int pixelWidth { get { return Math.Max(1, (int)(Screen.width * rect.width)); } }
		public int pixelHeight { get { return Math.Max(1, (int)(Screen.height * rect.height)); } }
		public Rect pixelRect { get { return new Rect(rect.x * Screen.width, rect.y * Screen.height, pixelWidth, pixelHeight); } }

		/// <summary>
		/// Unity returns null when no enabled camera is tagged MainCamera; this stub instead falls
		/// back to the first enabled camera it meets among the active objects.
		/// </summary>
		public static Camera main
		{
			get
			{
				Camera first = null;
				foreach (GameObject go in EngineCore.ActiveObjects())
				{
					Camera c = go.GetComponent<Camera>();
					if (c == null || !c.enabled) continue;
					if (go.CompareTag("MainCamera")) return c;
					if (first == null) first = c;
				}
				return first;
			}
		}


		// camera space: x right, y up, z forward (distance in front of the camera)
		Vector3 ToLocal(Vector3 world) { return Quaternion.Inverse(transform.rotation) * (world - transform.position); }
		Vector3 ToWorld(Vector3 local) { return transform.position + transform.rotation * local; }
		float HalfHeightAt(float z) { return orthographic ? orthographicSize : z * (float)Math.Tan(fieldOfView * Mathf.Deg2Rad * 0.5f); }

		public Vector3 WorldToViewportPoint(Vector3 position)
		{
			Vector3 l = ToLocal(position);
			float hh = HalfHeightAt(l.z), hw = hh * aspect;
			if (Math.Abs(hh) < 1e-12f) return new Vector3(0.5f, 0.5f, l.z);
			return new Vector3(0.5f + 0.5f * l.x / hw, 0.5f + 0.5f * l.y / hh, l.z);
		}
		public Vector3 ViewportToWorldPoint(Vector3 v)
		{
			float hh = HalfHeightAt(v.z), hw = hh * aspect;
			return ToWorld(new Vector3((v.x - 0.5f) * 2f * hw, (v.y - 0.5f) * 2f * hh, v.z));
		}
		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 v = WorldToViewportPoint(position);
			return ViewportToScreenPoint(v);
		}
		public Vector3 ScreenToWorldPoint(Vector3 position) { return ViewportToWorldPoint(ScreenToViewportPoint(position)); }
		public Vector3 ScreenToViewportPoint(Vector3 p)
		{
			Rect r = pixelRect;
			return new Vector3((p.x - r.x) / r.width, (p.y - r.y) / r.height, p.z);
		}
		public Vector3 ViewportToScreenPoint(Vector3 v)
		{
			Rect r = pixelRect;
			return new Vector3(r.x + v.x * r.width, r.y + v.y * r.height, v.z);
		}
	}
}
