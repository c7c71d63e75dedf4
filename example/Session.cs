// The player's side of the device: the frame loop at 30 frames a second and the typed commands (one a line):
//   wait S | tap X Y | swipe X1 Y1 X2 Y2 | down X Y | move X Y | up | press [Name/]Type.Method | key NAME
//   | type TEXT (into the text field on screen) | show | quit
// A touch goes to the game and, as EZGUI's UIManager does, to the control under it (tap: a button calls its method;
// a slider follows the finger).
// Screen points are pixels, origin bottom left. Frames run as fast as they can, except while a high-score request
// is under way (then they keep to real time so that the answer can arrive).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Threading;
using UnityEngine;

namespace Example
{
	public class Session
	{
		public const int FramesPerSecond = 30;
		public const float FrameTime = 1f / FramesPerSecond;
		const int SwipeFrames = 6;

		readonly TextWriter m_Out;
		int m_Frames;
		AutoSpriteControlBase m_Touched;

		public Session(TextWriter output)
		{
			m_Out = output;
		}

		public bool Over { get { return EngineHost.QuitRequested; } }

		// Reads commands until "quit", the game quitting or the end of the input.
		public void Run(TextReader input)
		{
			string line;
			while (!Over && (line = input.ReadLine()) != null)
			{
				if (!Execute(line))
					break;
			}
			EngineHost.Quit();
		}

		// One command; false when the session is over.
		public bool Execute(string line)
		{
			string[] words = line.Trim().Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0 || words[0].StartsWith("#"))
				return true;
			m_Out.WriteLine("> " + string.Join(" ", words));
			try
			{
				switch (words[0])
				{
					case "wait":
						Frames(Mathf.RoundToInt(Number(words, 1) * FramesPerSecond));
						break;
					case "tap":
						Pointer(Number(words, 1), Number(words, 2), true);
						Pointer(Number(words, 1), Number(words, 2), false);
						break;
					case "swipe":
						float x1 = Number(words, 1), y1 = Number(words, 2), x2 = Number(words, 3), y2 = Number(words, 4);
						Pointer(x1, y1, true);
						for (int i = 1; i <= SwipeFrames; i++)
							Pointer(Mathf.Lerp(x1, x2, (float)i / SwipeFrames), Mathf.Lerp(y1, y2, (float)i / SwipeFrames), true);
						Pointer(x2, y2, false);
						break;
					case "down":
					case "move":
						Pointer(Number(words, 1), Number(words, 2), true);
						break;
					case "up":
						Pointer(EngineHost.MousePosition.x, EngineHost.MousePosition.y, false);
						break;
					case "press":
						Word(words, 1);
						Press(string.Join(" ", words, 1, words.Length - 1));
						break;
					case "key":
						string key = Word(words, 1).ToLowerInvariant();
						if (key == "escape" || key == "back")
							EngineHost.PressKey(KeyCode.Escape);
						else
							EngineHost.PressKey(key);
						Frames(1);
						break;
					case "type":
						Word(words, 1);
						TypeText(string.Join(" ", words, 1, words.Length - 1));
						break;
					case "show":
						Show();
						break;
					case "quit":
						return false;
					default:
						m_Out.WriteLine("error: unknown command '" + words[0] + "' (wait, tap, swipe, down, move, up, press, key, type, show, quit)");
						break;
				}
			}
			catch (FormatException e)
			{
				m_Out.WriteLine("error: " + e.Message);
			}
			return !Over;
		}

		static string Word(string[] words, int index)
		{
			if (index >= words.Length)
				throw new FormatException("'" + words[0] + "' needs more arguments");
			return words[index];
		}

		static float Number(string[] words, int index)
		{
			float value;
			if (!float.TryParse(Word(words, index), NumberStyles.Float, CultureInfo.InvariantCulture, out value))
				throw new FormatException("'" + words[index] + "' is not a number");
			return value;
		}

		// ---------------------------------------------------------------- frames and input

		public void Frames(int count)
		{
			for (int i = 0; i < count && !Over; i++)
			{
				EngineHost.Frame(FrameTime);
				m_Frames++;
				if (RequestPending())
					Thread.Sleep((int)(FrameTime * 1000));
			}
		}

		// EZGUI's part of a touch comes first: a control is tapped when the finger is lifted over the one it went down
		// on; a slider follows the finger that went down on it.
		void Pointer(float x, float y, bool held)
		{
			if (held && !EngineHost.MouseButton)
				m_Touched = InputBlocked() ? null : ControlAt(x, y);
			if (m_Touched is UISlider)
			{
				if (held)
					Slide((UISlider)m_Touched, x);
			}
			else if (!held && m_Touched != null && m_Touched == ControlAt(x, y))
				Call(m_Touched);
			if (!held)
				m_Touched = null;
			EngineHost.MousePosition = new Vector3(x, y, 0);
			EngineHost.MouseButton = held;
			Frames(1);
		}

		// A high-score request (HSController.m_www) still on its way.
		static bool RequestPending()
		{
			foreach (GameObject go in EngineHost.SceneObjects)
			{
				HSController hs = go.GetComponent<HSController>();
				if (hs != null && hs.m_www != null && !hs.m_www.isDone)
					return true;
			}
			return false;
		}

		// ---------------------------------------------------------------- press

		// What a tap on the control wired to Type.Method (the control named Name) does; refused when no such control
		// is on screen and enabled.
		public void Press(string target)
		{
			int dot = target.LastIndexOf('.');
			if (dot <= 0 || dot == target.Length - 1)
			{
				m_Out.WriteLine("error: press needs Type.Method or Name/Type.Method");
				return;
			}
			string typeName = target.Substring(0, dot), method = target.Substring(dot + 1), objectName = null;
			int slash = typeName.IndexOf('/');
			if (slash >= 0)
			{
				objectName = typeName.Substring(0, slash);
				typeName = typeName.Substring(slash + 1);
			}

			List<AutoSpriteControlBase> wired = new List<AutoSpriteControlBase>();
			bool disabled = false;
			Vector3 min, max;
			foreach (AutoSpriteControlBase c in Controls())
			{
				if (Wiring(c) != typeName + "." + method || (objectName != null && c.name != objectName) || !OnScreen(c.gameObject, out min, out max))
					continue;
				if (c.controlIsEnabled)
					wired.Add(c);
				else
					disabled = true;
			}
			if (wired.Count == 0)
			{
				m_Out.WriteLine("error: " + (disabled ? "the control that calls " + target + " is disabled" : "no control on screen calls " + target));
				return;
			}
			if (wired.Exists(c => c.scriptWithMethodToInvoke != wired[0].scriptWithMethodToInvoke))
			{
				m_Out.WriteLine("error: " + wired.Count + " controls call " + target + ", say which: "
					+ string.Join(", ", wired.ConvertAll(c => c.name + "/" + typeName + "." + method)));
				return;
			}
			if (InputBlocked())
			{
				m_Out.WriteLine("error: input is blocked (UIManager.blockInput)");
				return;
			}
			Call(wired[0]);
			Frames(1);
		}

		// What EZGUI does for a tapped control: the method it is wired to, on its script (as a coroutine if it is
		// one; the script's object may be switched off); nothing when the control is disabled.
		static void Call(AutoSpriteControlBase control)
		{
			MonoBehaviour script = control.scriptWithMethodToInvoke;
			if (script == null || !control.controlIsEnabled)
				return;
			MethodInfo m = script.GetType().GetMethod(control.methodToInvoke, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
			try
			{
				object result = m.Invoke(script, null);
				if (result is IEnumerator)
					script.StartCoroutine((IEnumerator)result);
			}
			catch (TargetInvocationException e)
			{
				EngineHost.Log("Exception in " + Wiring(control) + ": " + e.InnerException);
			}
		}

		// The method a control calls, as Type.Method (null when it calls none).
		static string Wiring(AutoSpriteControlBase control)
		{
			return control.scriptWithMethodToInvoke == null ? null : control.scriptWithMethodToInvoke.GetType().Name + "." + control.methodToInvoke;
		}

		// EZGUI's slider under the finger: its value is the finger's place along it (0 at its left end, 1 at its
		// right end); it calls its method when the value changes.
		static void Slide(UISlider slider, float x)
		{
			Vector3 min, max;
			if (!slider.controlIsEnabled || !OnScreen(slider.gameObject, out min, out max))
				return;
			float value = Mathf.Clamp((x - min.x) / (max.x - min.x), 0, 1);
			if (value == slider.Value)
				return;
			slider.Value = value;
			Call(slider);
		}

		// The control a touch at x,y lands on: of the controls on screen there, the nearest to the camera (a slider's
		// knob stands for its slider).
		static AutoSpriteControlBase ControlAt(float x, float y)
		{
			AutoSpriteControlBase hit = null;
			float depth = float.MaxValue;
			Vector3 min, max;
			foreach (AutoSpriteControlBase c in Controls())
			{
				if (OnScreen(c.gameObject, out min, out max) && x >= min.x && x <= max.x && y >= min.y && y <= max.y && min.z < depth)
				{
					hit = c;
					depth = min.z;
				}
			}
			UISlider slider = hit is UIScrollKnob && hit.transform.parent != null ? hit.transform.parent.GetComponent<UISlider>() : null;
			return slider != null ? slider : hit;
		}

		static List<AutoSpriteControlBase> Controls()
		{
			List<AutoSpriteControlBase> controls = new List<AutoSpriteControlBase>();
			foreach (GameObject go in EngineHost.SceneObjects)
			{
				AutoSpriteControlBase c = go.GetComponent(typeof(AutoSpriteControlBase)) as AutoSpriteControlBase;
				if (c != null)
					controls.Add(c);
			}
			return controls;
		}

		static bool InputBlocked()
		{
			foreach (GameObject go in EngineHost.SceneObjects)
			{
				UIManager ui = go.GetComponent<UIManager>();
				if (ui != null && go.activeInHierarchy && ui.blockInput)
					return true;
			}
			return false;
		}

		// What the on-screen keyboard does: the text goes into the text field on screen.
		public void TypeText(string text)
		{
			List<UITextField> fields = new List<UITextField>();
			foreach (GameObject go in EngineHost.SceneObjects)
			{
				UITextField field = go.GetComponent<UITextField>();
				if (field != null && go.activeInHierarchy)
					fields.Add(field);
			}
			if (fields.Count != 1)
			{
				m_Out.WriteLine("error: " + (fields.Count == 0 ? "no text field on screen" : "several text fields on screen"));
				return;
			}
			fields[0].Text = text;
			Frames(1);
		}

		// ---------------------------------------------------------------- show

		// The screen: every visible text and every visible object, at the screen point a tap would hit.
		public void Show()
		{
			List<KeyValuePair<Vector3, string>> lines = new List<KeyValuePair<Vector3, string>>();
			foreach (GameObject go in EngineHost.SceneObjects)
			{
				Vector3 min, max;
				if (!OnScreen(go, out min, out max))
					continue;
				Vector3 point = new Vector3((min.x + max.x) / 2, (min.y + max.y) / 2, 0);
				SpriteText text = go.GetComponent<SpriteText>();
				string line;
				if (text != null)
				{
					if (string.IsNullOrEmpty(text.Text)) continue;
					line = "text   \"" + ColourCode.Replace(text.Text, "").Replace("\n", "\\n") + "\"";
				}
				else
					line = "object " + go.name + " [" + Kind(go) + "]";
				int angle = Mathf.RoundToInt(go.transform.eulerAngles.z) % 360;
				line += " at " + Mathf.RoundToInt(point.x) + " " + Mathf.RoundToInt(point.y) + (angle != 0 ? ", angle " + angle : "");
				AutoSpriteControlBase control = go.GetComponent(typeof(AutoSpriteControlBase)) as AutoSpriteControlBase;
				if (control != null && Wiring(control) != null)
					line += ", calls " + Wiring(control);
				if (control != null && !control.controlIsEnabled)
					line += ", disabled";
				lines.Add(new KeyValuePair<Vector3, string>(point, line));
			}
			// top of the screen first, then left to right
			lines.Sort((a, b) => a.Key.y != b.Key.y ? b.Key.y.CompareTo(a.Key.y) : a.Key.x.CompareTo(b.Key.x));
			m_Out.WriteLine("screen " + Screen.width + "x" + Screen.height + ", scene " + EngineHost.CurrentScene
				+ ", " + (m_Frames / (float)FramesPerSecond).ToString("0.0", CultureInfo.InvariantCulture) + " s");
			foreach (KeyValuePair<Vector3, string> l in lines)
				m_Out.WriteLine("  " + l.Value);
		}

		// Not seen although "visible": fully transparent, scaled to nothing, or a touch trail.
		// EZGUI colour codes ("[#EE6666]") colour the text; they are not shown.
		static readonly System.Text.RegularExpressions.Regex ColourCode = new System.Text.RegularExpressions.Regex(@"\[#[0-9A-Fa-f]{6}\]");

		static bool Transparent(Renderer r)
		{
			Material m = r.sharedMaterial;
			Vector3 extents = r.bounds.extents;
			return (m != null && m.color.a <= 0) || extents.x <= 0 || extents.y <= 0 || r is TrailRenderer;
		}

		static string Kind(GameObject go)
		{
			foreach (Type t in new[] { typeof(UIButton), typeof(UISlider), typeof(UIProgressBar), typeof(UITextField),
				typeof(CombatObject), typeof(BaseNinja), typeof(PackedSprite) })
			{
				Component c = go.GetComponent(t);
				if (c != null) return c.GetType().Name;
			}
			return "Renderer";
		}

		// The part of the object's renderer box that is on the screen, seen by a camera drawing its layer: its corners
		// in pixels, z the distance from the camera. False when the object is not seen.
		static bool OnScreen(GameObject obj, out Vector3 min, out Vector3 max)
		{
			min = max = Vector3.zero;
			Renderer r = obj.GetComponent<Renderer>();
			if (r == null || !r.isVisible || Transparent(r))
				return false;
			Bounds b = r.bounds;
			foreach (GameObject go in EngineHost.SceneObjects)
			{
				Camera cam = go.GetComponent<Camera>();
				if (cam == null || !cam.enabled || !go.activeInHierarchy || (cam.cullingMask & (1 << r.gameObject.layer)) == 0)
					continue;
				Vector3 center = cam.WorldToScreenPoint(b.center);
				if (center.z <= 0)
					continue;
				Vector3 a = cam.WorldToScreenPoint(new Vector3(b.center.x - b.extents.x, b.center.y - b.extents.y, b.center.z));
				Vector3 c = cam.WorldToScreenPoint(new Vector3(b.center.x + b.extents.x, b.center.y + b.extents.y, b.center.z));
				float x0 = Mathf.Max(Mathf.Min(a.x, c.x), 0), x1 = Mathf.Min(Mathf.Max(a.x, c.x), Screen.width);
				float y0 = Mathf.Max(Mathf.Min(a.y, c.y), 0), y1 = Mathf.Min(Mathf.Max(a.y, c.y), Screen.height);
				if (x0 > x1 || y0 > y1)
					continue;
				min = new Vector3(x0, y0, center.z);
				max = new Vector3(x1, y1, center.z);
				return true;
			}
			return false;
		}
	}
}
