// stand-in for the Unity engine's UI and events, not the real thing: nothing is drawn, the front end
// reads the texts and presses the buttons.
using System.Collections.Generic;

namespace UnityEngine.Events {

	public delegate void UnityAction();
	public delegate void UnityAction<T>(T arg_);

	public class UnityEvent {
		List<UnityAction> listeners = new List<UnityAction>();
		public void AddListener(UnityAction call_) { listeners.Add(call_); }
		public void Invoke() { foreach (UnityAction call in listeners.ToArray()) call(); }
	}

	public class UnityEvent<T> {
		List<UnityAction<T>> listeners = new List<UnityAction<T>>();
		public void AddListener(UnityAction<T> call_) { listeners.Add(call_); }
		public void Invoke(T arg_) { foreach (UnityAction<T> call in listeners.ToArray()) call(arg_); }
	}
}

namespace UnityEngine.UI {
	using UnityEngine.Events;

	public class Text : MonoBehaviour {
		public string text = "";
	}

	public class Image : MonoBehaviour {
		public Sprite sprite;
		public Sprite overrideSprite;
	}

	public class Button : MonoBehaviour {
		public UnityEvent onClick = new UnityEvent();
	}

	/// <summary>Setting value to a new number calls onValueChanged with it.</summary>
	public class Slider : MonoBehaviour {
		float current;
		public UnityEvent<float> onValueChanged = new UnityEvent<float>();
		public float value {
			get { return current; }
			set { if (current == value) return; current = value; onValueChanged.Invoke(value); }
		}
	}
}
