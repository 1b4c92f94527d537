using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class AudioSource : Behaviour
	{
		public AudioClip clip { get; set; }
		public float volume { get; set; }
		public bool loop { get; set; }
		public float time { get; set; }
		public bool isPlaying { get; set; }
		public void Play() { throw new System.NotImplementedException(); }
		public void PlayDelayed(float delay) { throw new System.NotImplementedException(); }
		public void Stop() { throw new System.NotImplementedException(); }
	}
}
