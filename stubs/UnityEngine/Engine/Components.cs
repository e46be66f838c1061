// Stand-in of the Unity engine API (UnityEngine.Renderer, MeshRenderer, SkinnedMeshRenderer, Light, Animation,
// AnimationState, AnimationClip, ParticleSystem, ParticleEmitter, AudioSource, AudioListener, Bounds):
// state only (no rendering, no sound); animations, sounds and particles run out in time as in Unity.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine
{
	public struct Bounds
	{
		public Vector3 center;
		public Vector3 extents;
		public Bounds(Vector3 center, Vector3 size) { this.center = center; extents = size * 0.5f; }
		public Vector3 min { get { return center - extents; } }
		public Vector3 max { get { return center + extents; } }
		public bool Intersects(Bounds o)
		{
			Vector3 a = min, b = max, c = o.min, d = o.max;
			return a.x <= d.x && b.x >= c.x && a.y <= d.y && b.y >= c.y && a.z <= d.z && b.z >= c.z;
		}
		public override string ToString() { return "Center: " + center + ", Extents: " + extents; }
	}

	public class Renderer : Component
	{
		internal Material[] m_Shared = new Material[0];
		internal bool m_Instanced;
		public bool enabled { get; set; } = true;
		internal override void OnCloned(Dictionary<Object, Object> map) { m_Shared = (Material[])m_Shared.Clone(); m_Instanced = false; }

		public Material sharedMaterial
		{
			get { return m_Shared.Length > 0 ? m_Shared[0] : null; }
			set { if (m_Shared.Length == 0) m_Shared = new Material[1]; m_Shared[0] = value; }
		}
		public Material[] sharedMaterials { get { return (Material[])m_Shared.Clone(); } set { m_Shared = value == null ? new Material[0] : (Material[])value.Clone(); } }
		// Reading material makes this renderer's own copy once, as Unity does.
		public Material material
		{
			get { Instance(); return m_Shared.Length > 0 ? m_Shared[0] : null; }
			set { sharedMaterial = value; m_Instanced = true; }
		}
		void Instance()
		{
			if (m_Instanced) return;
			m_Instanced = true;
			for (int i = 0; i < m_Shared.Length; i++)
				if (m_Shared[i] != null)
				{
					Material m = new Material(m_Shared[i]);
					m.m_Name = m_Shared[i].name + " (Instance)";
					m_Shared[i] = m;
				}
		}
	}
	public class MeshRenderer : Renderer { }
	public class SkinnedMeshRenderer : Renderer
	{
		public Transform[] bones { get; set; } = new Transform[0];
		public Transform rootBone { get; set; }
		internal override void OnCloned(Dictionary<Object, Object> map)
		{
			base.OnCloned(map);
			Transform[] b = new Transform[bones.Length];
			for (int i = 0; i < b.Length; i++) b[i] = bones[i] != null && map.TryGetValue(bones[i], out Object o) ? (Transform)o : bones[i];
			bones = b;
			if (rootBone != null && map.TryGetValue(rootBone, out Object r)) rootBone = (Transform)r;
		}
	}

	public enum LightType { Spot, Directional, Point, Area }

	public sealed class Light : Behaviour
	{
		public LightType type { get; set; } = LightType.Point;
		public float range { get; set; } = 10f;
		public float spotAngle { get; set; } = 30f;
		public int cullingMask { get; set; } = -1;
	}

	public enum WrapMode { Default = 0, Once = 1, Clamp = 1, Loop = 2, PingPong = 4, ClampForever = 8 }
	public enum PlayMode { StopSameLayer = 0, StopAll = 4 }

	public sealed class AnimationClip : Object
	{
		/// <summary>
		/// In this stub the length can be set and defaults to one second; Unity's
		/// AnimationClip.length is read-only and comes from the clip's own curves.
		/// </summary>
		public float length { get; set; } = 1f;
		public WrapMode wrapMode { get; set; }
	}

	public sealed class AnimationState
	{
		internal bool m_Playing;
		public string name { get; set; }
		public AnimationClip clip { get; internal set; }
		public float speed { get; set; } = 1f;
		public float time { get; set; }
		public float length { get { return clip != null ? clip.length : 0f; } }
		public WrapMode wrapMode { get; set; }
		public float weight { get; set; } = 1f;
		public int layer { get; set; }
		internal bool Loops
		{
			get
			{
				WrapMode w = wrapMode != WrapMode.Default ? wrapMode : clip != null ? clip.wrapMode : WrapMode.Default;
				if (w == WrapMode.Loop || w == WrapMode.PingPong || w == WrapMode.ClampForever) return true;
				if (w == WrapMode.Once) return false;
				// In this stub, a state with no wrap mode set on it or its clip loops when its
				// name ends in "_loop". Unity never looks at the state's name to decide whether it
				// loops.
				return name != null && name.EndsWith("_loop", StringComparison.Ordinal);
			}
		}
		internal AnimationState Copy() { return (AnimationState)MemberwiseClone(); }
	}

	public sealed class Animation : Behaviour, IEnumerable
	{
		internal List<AnimationState> m_States = new List<AnimationState>();
		public AnimationClip clip { get; set; }
		public bool playAutomatically { get; set; } = true;

		internal override void OnCloned(Dictionary<Object, Object> map)
		{
			List<AnimationState> l = new List<AnimationState>();
			foreach (AnimationState s in m_States) l.Add(s.Copy());
			m_States = l;
		}
		internal override void EngineAwake()
		{
			if (playAutomatically && clip != null && enabled) Play(clip.name);
		}
		internal override void EngineUpdate(float dt)
		{
			if (!enabled) return;
			foreach (AnimationState s in m_States)
			{
				if (!s.m_Playing) continue;
				s.time += dt * s.speed;
				if (!s.Loops && s.length >= 0 && (s.speed >= 0 ? s.time >= s.length : s.time <= 0))
				{
					s.m_Playing = false;
					s.time = 0f;
				}
			}
		}

		// prefab form: name/length,name/length...
		internal void SetClips(string list)
		{
			foreach (string item in list.Split(','))
			{
				string it = item.Trim();
				if (it.Length == 0) continue;
				int slash = it.LastIndexOf('/');
				string n = slash > 0 ? it.Substring(0, slash) : it;
				float len = 1f;
				if (slash > 0) float.TryParse(it.Substring(slash + 1), NumberStyles.Float, CultureInfo.InvariantCulture, out len);
				AddClip(new AnimationClip { m_Name = n, length = len }, n);
			}
		}

		public AnimationState this[string name]
		{
			get { foreach (AnimationState s in m_States) if (s.name == name) return s; return null; }
		}
		public IEnumerator GetEnumerator() { return m_States.ToArray().GetEnumerator(); }
		public AnimationClip GetClip(string name) { AnimationState s = this[name]; return s == null ? null : s.clip; }
		public void AddClip(AnimationClip c, string newName)
		{
			if (c == null) return;
			RemoveClip(newName);
			m_States.Add(new AnimationState { name = newName, clip = c });
			if (clip == null) clip = c;
		}
		public void RemoveClip(string name) { m_States.RemoveAll(s => s.name == name); }

		public bool IsPlaying(string name) { AnimationState s = this[name]; return s != null && s.m_Playing; }

		public bool Play(string animation) { return Play(animation, PlayMode.StopSameLayer); }
		public bool Play(string animation, PlayMode mode)
		{
			AnimationState st = this[animation];
			if (st == null) { Debug.Log("The animation state " + animation + " could not be played because it couldn't be found!"); return false; }
			foreach (AnimationState s in m_States)
				if (s != st && (mode == PlayMode.StopAll || s.layer == st.layer)) { s.m_Playing = false; s.time = 0f; }
			if (!st.m_Playing) { st.m_Playing = true; st.time = st.speed < 0 ? st.length : 0f; }
			st.weight = 1f;
			return true;
		}
		/// <summary>
		/// Both overloads switch to the state at once through Play and ignore fadeLength. Unity's
		/// CrossFade blends the new state in and the others out over fadeLength seconds, which is
		/// 0.3 by default.
		/// </summary>
		public void CrossFade(string animation) { Play(animation); }
		public void CrossFade(string animation, float fadeLength) { Play(animation); }
	}

	public enum ParticleSystemStopBehavior { StopEmittingAndClear, StopEmitting }

	public sealed class ParticleSystem : Component
	{
		internal bool m_Playing, m_Paused, m_Emitting;
		internal float m_Time;
		public float duration { get; set; } = 5f;
		public bool loop { get; set; } = true;
		public bool playOnAwake { get; set; } = true;
		public float startDelay { get; set; }
		public float startLifetime { get; set; } = 5f;
		public float playbackSpeed { get; set; } = 1f;
		public bool isPlaying { get { return m_Playing && !m_Paused; } }

		internal override void EngineAwake() { if (playOnAwake) PlaySelf(); }
		internal override void EngineUpdate(float dt)
		{
			if (!m_Playing || m_Paused) return;
			m_Time += dt * playbackSpeed;
			if (m_Emitting && !loop && m_Time >= startDelay + duration) { m_Emitting = false; m_EmitEnd = m_Time; }
			// stopped: alive until its last particles die
			if (!m_Emitting && m_Time >= m_EmitEnd + startLifetime) m_Playing = false;
		}
		float m_EmitEnd;
		void PlaySelf()
		{
			if (!m_Playing) m_Time = 0f;
			if (!m_Emitting) m_EmitEnd = 0f;
			m_Playing = true; m_Emitting = true; m_Paused = false;
		}
		void ForTree(bool withChildren, Action<ParticleSystem> a)
		{
			if (!withChildren) { a(this); return; }
			foreach (ParticleSystem p in GetComponentsInChildren<ParticleSystem>(true)) a(p);
		}
		public void Play() { Play(true); }
		public void Play(bool withChildren) { ForTree(withChildren, p => p.PlaySelf()); }
		public void Stop() { Stop(true); }
		public void Stop(bool withChildren) { Stop(withChildren, ParticleSystemStopBehavior.StopEmitting); }
		public void Stop(bool withChildren, ParticleSystemStopBehavior b)
		{
			ForTree(withChildren, p =>
			{
				if (!p.m_Playing) return;
				p.m_Paused = false;
				if (b == ParticleSystemStopBehavior.StopEmittingAndClear) { p.m_Playing = false; p.m_Emitting = false; }
				else if (p.m_Emitting) { p.m_Emitting = false; p.m_EmitEnd = p.m_Time; }
			});
		}
	}

	/// <summary>
	/// This stub has no members at all, whereas Unity's legacy ParticleEmitter exposes emission
	/// settings and methods such as Emit and ClearParticles.
	/// </summary>
	public class ParticleEmitter : Component
	{
	}

	public enum AudioRolloffMode { Logarithmic, Linear, Custom }

	public sealed class AudioSource : Behaviour
	{
		bool m_Playing, m_Paused;
		float m_Time;
		List<float> m_OneShotEnds = new List<float>();
		public AudioClip clip { get; set; }
		public bool loop { get; set; }
		public bool playOnAwake { get; set; } = true;
		public float volume { get; set; } = 1f;
		public float pitch { get; set; } = 1f;
		public AudioRolloffMode rolloffMode { get; set; }
		public bool isPlaying { get { return (m_Playing && !m_Paused) || m_OneShotEnds.Count > 0; } }

		internal override void OnCloned(Dictionary<Object, Object> map) { m_OneShotEnds = new List<float>(); m_Playing = m_Paused = false; }
		internal override void EngineAwake() { if (playOnAwake && clip != null && enabled) Play(); }
		internal override void EngineUpdate(float dt)
		{
			float step = dt * Math.Abs(pitch);
			if (m_Playing && !m_Paused)
			{
				m_Time += step;
				float len = clip != null ? clip.length : 0f;
				if (m_Time >= len)
				{
					if (loop && len > 0) m_Time %= len;
					else { m_Playing = false; m_Time = 0f; }
				}
			}
			for (int i = m_OneShotEnds.Count - 1; i >= 0; i--)
			{
				m_OneShotEnds[i] -= step;
				if (m_OneShotEnds[i] <= 0f) m_OneShotEnds.RemoveAt(i);
			}
		}
		public void Play() { if (m_Paused) { m_Paused = false; return; } m_Playing = clip != null; m_Time = 0f; }
		public void Stop() { m_Playing = false; m_Paused = false; m_Time = 0f; m_OneShotEnds.Clear(); }
		public void Pause() { if (m_Playing) m_Paused = true; }
	}

	public sealed class AudioListener : Behaviour
	{
		public static float volume { get; set; } = 1f;
		public static bool pause { get; set; }
	}

}
