// stand-in for the Unity engine's sprites, particles and sound, not the real thing: nothing is drawn
// or heard, but each keeps the state and the timing that the scripts read.
namespace UnityEngine {

	public class Sprite : Object {
		public Sprite(string name_) { name = name_; }
	}

	public class SpriteRenderer : Component {
		public bool enabled = true;
		public Sprite sprite;
		public Color color = Color.white;
	}

	/// <summary>Plays while its object is active and deactivates that object when its duration ends.</summary>
	public class ParticleSystem : MonoBehaviour {
		public float duration = 1f;
		float timer_play;

		void OnEnable() {
			timer_play = 0f;
		}

		void Update() {
			timer_play += Time.deltaTime;
			if (timer_play >= duration) gameObject.SetActive(false);
		}
	}

	public class AudioClip : Object {
		public float length;
		public int samples;
		public AudioClip(string name_, float length_) { name = name_; length = length_; samples = (int)(length_ * 44100); }
	}

	/// <summary>Plays its clip for the clip's length of game time.</summary>
	public class AudioSource : MonoBehaviour {
		public AudioClip clip;
		public float volume = 1f;
		public float pitch = 1f;
		public int timeSamples;
		public bool playOnAwake = true;
		bool playing;
		float startTime;

		void Awake() {
			if (playOnAwake && clip != null) Play();
		}

		public bool isPlaying { get { return playing && clip != null && Time.time - startTime < clip.length; } }

		public void Play() {
			playing = true;
			startTime = Time.time;
		}

		public void Stop() {
			playing = false;
		}
	}
}
