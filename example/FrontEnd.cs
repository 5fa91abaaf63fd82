/*
 * Runs one text command against the scene that Scene built: the first word picks the action, and
 * the later words give a name or numbers. Touch and lift only set input. Wait runs frames, and
 * key, shake, tap and slide each run one frame after acting. Show takes a snapshot of the live
 * objects. Each reply is written to the writer, if there is one, and returned.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

/// <summary>
/// The text front end: takes one command a line and drives the frames of the scene that Scene
/// builds. Tap, slide, key and shake each run the frame that feels them.
/// </summary>
public class FrontEnd {

	TextWriter output;

	public FrontEnd (TextWriter output_) {
		output = output_;
	}

	/// <summary>
	/// Runs one command line and returns what it printed.
	/// </summary>
	public string Do (string line_) {
		// RemoveEmptyEntries drops the blanks left by repeated spaces, so "tap   Play" gives the
		// two words tap and Play.
		string[] w = line_.Trim ().Split (' ', System.StringSplitOptions.RemoveEmptyEntries);
		string said = "";
		// A blank or all-space line does nothing and writes nothing.
		if (w.Length == 0) {
			return said;
		}
		switch (w[0]) {
		case "wait":
			// A missing or unreadable duration gives 0, which Run rounds to no frames at all.
			Engine.Run (Number (w, 1));
			break;
		case "touch":
			List<Vector2> fingers = new List<Vector2> ();
			// Words are read in pairs as x and y, for at most two fingers: "touch 100 200 300"
			// gives one finger at (100, 200) and drops the odd word.
			for (int i = 1; i + 1 < w.Length && fingers.Count < 2; i += 2) {
				fingers.Add (new Vector2 (Number (w, i), Number (w, i + 1)));
			}
			// No frame runs here, so scripts only read these touches in frames run by a later
			// command.
			Input.SetTouches (fingers.ToArray ());
			break;
		case "lift":
			Input.SetTouches ();
			break;
		case "key":
			// Only "right" gives the right arrow; any other word, or none, gives the left arrow.
			Input.PressKey (w.Length > 1 && w[1] == "right" ? KeyCode.RightArrow : KeyCode.LeftArrow);
			Engine.Frame ();
			break;
		case "shake":
			Input.acceleration = new Vector3 (4f, 4f, 4f);
			Engine.Frame ();
			break;
		case "tap":
			Button button = Find (ButtonName (w), Scene.buttons);
			said = Pressable (button, ButtonName (w));
			// An empty reply means the control exists and is active, so its listeners run and then
			// one frame follows.
			if (said == "") {
				button.onClick.Invoke ();
				Engine.Frame ();
			}
			break;
		case "slide":
			Slider slider = Find (w.Length > 1 ? w[1] : "", Scene.sliders);
			said = Pressable (slider, w.Length > 1 ? w[1] : "");
			if (said == "") {
				slider.value = Number (w, 2);
				Engine.Frame ();
			}
			break;
		case "show":
			said = Show ();
			break;
		default:
			said = "unknown command: " + w[0] + "\n";
			break;
		}
		if (output != null) {
			output.Write (said);
		}
		return said;
	}

	static string ButtonName (string[] w_) {
		return w_.Length > 1 ? w_[1] : "";
	}

	static float Number (string[] w_, int i_) {
		float v = 0f;
		if (i_ < w_.Length) {
			// The invariant culture reads "0.5" the same on every machine; a failed parse leaves v
			// at 0, and so does an index past the last word.
			float.TryParse (w_[i_], NumberStyles.Float, CultureInfo.InvariantCulture, out v);
		}
		return v;
	}

	// the active one of that name, else the first of that name
	static T Find<T> (string name_, List<T> list_) where T : Component {
		T found = null;
		foreach (T c in list_) {
			// An earlier match is replaced only by an active one: with two Home buttons where only
			// the second is on screen, the second wins, and when several are active, the last
			// active one wins.
			if (c.name == name_ && (found == null || c.gameObject.activeInHierarchy)) {
				found = c;
			}
		}
		return found;
	}

	static string Pressable (Component c_, string name_) {
		if (c_ == null) {
			return "no " + name_ + " here\n";
		}
		if (!c_.gameObject.activeInHierarchy) {
			return name_ + " is not on the screen, so it can't be pressed\n";
		}
		return "";
	}

	static string At (Vector3 p_) {
		// Only x and y are printed, with one decimal each: (1.26, -2, 0) prints as (1.3, -2.0).
		return string.Format (CultureInfo.InvariantCulture, "({0:F1}, {1:F1})", p_.x, p_.y);
	}

	static string Heading (Transform t_) {
		Vector3 up = t_.up;
		// Gives the angle of transform.up counter-clockwise from straight up, in whole degrees: up
		// (0, 1) gives 0, (-1, 0) gives 90, and (1, 0) gives -90, which the +360 and modulo turn
		// into 270.
		float deg = Mathf.Atan2 (-up.x, up.y) * Mathf.Rad2Deg;
		return ((int)System.Math.Round ((deg + 360f) % 360f)).ToString ();
	}

	/// <summary>
	/// Prints the screen: panels, texts, images, the background, the ship, enemies, power-ups, spawn points,
	/// projectiles, traps and the sounds playing.
	/// </summary>
	string Show () {
		StringBuilder s = new StringBuilder ();
		s.AppendFormat (CultureInfo.InvariantCulture, "-- {0:F2} s\n", Time.time);
		List<string> names = new List<string> ();
		foreach (GameObject panel in Scene.panels) {
			if (panel.activeInHierarchy) {
				names.Add (panel.name);
			}
		}
		s.Append ("panels: " + string.Join (", ", names) + "\n");
		// FindObjectsOfType skips inactive objects, so texts on hidden panels are not listed.
		foreach (Text t in Object.FindObjectsOfType<Text> ()) {
			s.Append ("  " + t.name + ": " + t.text + "\n");
		}
		names.Clear ();
		foreach (Image i in Object.FindObjectsOfType<Image> ()) {
			names.Add (i.name);
		}
		s.Append ("images: " + string.Join (", ", names) + "\n");
		GameObject back = BackgroundController.bg.backgrounds.Find (b => b.activeSelf);
		s.Append ("background: " + (back != null ? back.name : "none") + "\n");

		GameObject p = Scene.player;
		// An inactive ship prints "gone". Otherwise the line gives its place, its heading, whether
		// its sprite renders, the shield when it is on, and the mirror's place.
		s.Append ("ship: " + (p.activeInHierarchy ? At (p.transform.position) + " heading " + Heading (p.transform)
			+ (p.GetComponent<SpriteRenderer> ().enabled ? " visible" : " hidden")
			+ (PlayerController.pc.shieldGO.activeSelf ? " shield" : "") + ", mirror " + At (Scene.mirror.transform.position) : "gone") + "\n");

		foreach (BubbleObjectController b in Object.FindObjectsOfType<BubbleObjectController> ()) {
			s.Append ("enemy: " + b.type + " " + b.size + " " + At (b.transform.position)
				+ (b.GetOuterProtectionStatus () ? " shield" : "") + (b.ReturnHitStatus () ? " hit" : "") + "\n");
		}
		foreach (Powerup u in Object.FindObjectsOfType<Powerup> ()) {
			s.Append ("power-up: " + u.powerupType + " " + At (u.transform.position) + "\n");
		}
		names.Clear ();
		foreach (SpawnPoint_GotoPos sp in Object.FindObjectsOfType<SpawnPoint_GotoPos> ()) {
			names.Add (At (sp.transform.position));
		}
		if (names.Count > 0) {
			s.Append ("spawn points: " + names.Count + " " + string.Join (" ", names) + "\n");
		}
		foreach (Projectile01Controller l in Object.FindObjectsOfType<Projectile01Controller> ()) {
			// The four-way shot carries both a Projectile01Controller and a Trap_powerup, and that
			// pair tells it apart from the plain laser.
			s.Append ((l.GetComponent<Trap_powerup> () != null ? "four-way shot: " : "laser: ") + At (l.transform.position) + " heading " + Heading (l.transform) + "\n");
		}
		foreach (Projectile02Controller e in Object.FindObjectsOfType<Projectile02Controller> ()) {
			s.Append ("enemy shot: " + At (e.transform.position) + "\n");
		}
		foreach (Trap_powerup t in Object.FindObjectsOfType<Trap_powerup> ()) {
			// Skips the Trap_powerup of a four-way shot, which is already printed above, so only
			// traps of their own are listed.
			if (t.GetComponent<Projectile01Controller> () == null) {
				s.Append ("trap: " + At (t.transform.position) + "\n");
			}
		}
		names.Clear ();
		foreach (AudioSource a in Object.FindObjectsOfType<AudioSource> ()) {
			if (a.isPlaying) {
				names.Add (a.clip.name);
			}
		}
		s.Append ("sounds: " + string.Join (", ", names) + "\n");
		s.Append ("recording: " + (Everyplay.IsRecording () ? "on" : "off") + "\n");
		return s.ToString ();
	}
}
