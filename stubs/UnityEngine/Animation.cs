// Stand-in for Unity's engine (not Unity): Animation, AnimationState, AnimationClip, WrapMode; states only keep time, nothing moves.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum WrapMode { Default = 0, Once = 1, Loop = 2, PingPong = 4, ClampForever = 8 }

	public sealed class AnimationClip : Object
	{
		float seconds;

		public AnimationClip() { }
		public AnimationClip(string name, float length) { this.name = name; seconds = length; }

		public float length { get { return seconds; } }
	}

	[Serializable]
	public sealed class AnimationState
	{
		public string name;
		public AnimationClip clip;
		public bool enabled;
		public float time, speed = 1, weight;
		public WrapMode wrapMode;

		public float length { get { return clip != null ? clip.length : 0; } }
		public float normalizedTime {
			get { return length > 0 ? time / length : 0; }
			set { time = value * length; }
		}

		internal void Stop() { enabled = false; time = 0; }

		internal void Advance(float dt) {
			time += dt * speed;
			float len = length;
			switch (wrapMode) {
				case WrapMode.Loop: time = len > 0 ? Mathf.Repeat(time, len) : 0; break;
				case WrapMode.PingPong: time = len > 0 ? Mathf.Repeat(time, 2 * len) : 0; break;
				case WrapMode.ClampForever: time = Mathf.Clamp(time, 0, len); break;
				// Default wrap acts like Once here, stopping and rewinding at the clip end or
				// below zero. Unity's Default instead defers to a wrap mode set higher up.
				default: if (time >= len || time < 0) Stop(); break;
			}
		}
	}

	// The host gives clips with `clip` (the default) and `clips`, or AddClip; the engine calls Update each frame.
	public sealed class Animation : Behaviour
	{
		public AnimationClip clip;
		public AnimationClip[] clips = new AnimationClip[0];
		public WrapMode wrapMode;
		List<AnimationState> states = new List<AnimationState>();
		List<AnimationState> queued = new List<AnimationState>();

		public void AddClip(AnimationClip c, string newName) {
			foreach (AnimationState s in states) if (s.name == newName) return;
			AnimationState st = new AnimationState();
			st.name = newName;
			st.clip = c;
			st.wrapMode = wrapMode;
			states.Add(st);
		}

		public AnimationState this[string name] {
			get {
				if (clip != null) AddClip(clip, clip.name);
				foreach (AnimationClip c in clips) if (c != null) AddClip(c, c.name);
				foreach (AnimationState s in states) if (s.name == name) return s;
				return null;
			}
		}

		public bool isPlaying {
			get {
				foreach (AnimationState s in states) if (s.enabled) return true;
				return false;
			}
		}

		public bool Play() { return clip != null && Play(clip.name); }
		public bool Play(string name) {
			AnimationState st = this[name];
			if (st == null) return false;
			// Stops every other state regardless of layer, whereas Unity's default
			// PlayMode.StopSameLayer stops only states in the same layer.
			foreach (AnimationState s in states) if (s != st) s.Stop();
			st.enabled = true;
			st.weight = 1;
			return true;
		}

		public AnimationState PlayQueued(string name) {
			AnimationState st = this[name];
			if (st == null) return null;
			if (isPlaying) queued.Add(st);
			else Play(name);
			return st;
		}

		public void Stop() {
			foreach (AnimationState s in states) s.Stop();
			queued.Clear();
		}

		void Update() {
			foreach (AnimationState s in states) if (s.enabled) s.Advance(Time.deltaTime);
			if (!isPlaying && queued.Count > 0) {
				AnimationState next = queued[0];
				queued.RemoveAt(0);
				Play(next.name);
			}
		}
	}
}
