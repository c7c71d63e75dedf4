// The player's side of the device: the frame loop at 30 frames a second and the typed commands (one a line):
//   wait S | tap X Y | swipe X1 Y1 X2 Y2 | down X Y | move X Y | up | press [Name/]Type.Method | key NAME
//   | type TEXT (into the text field on screen) | show | quit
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

		void Pointer(float x, float y, bool held)
		{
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

		// What a button wired to Type.Method does: the method on the live object (as a coroutine if it is one).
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

			List<Component> found = new List<Component>();
			List<Component> inactive = new List<Component>();
			foreach (GameObject go in EngineHost.SceneObjects)
			{
				Component c = go.GetComponent(typeName);
				if (c == null || (objectName != null && go.name != objectName))
					continue;
				if (go.activeInHierarchy)
					found.Add(c);
				else
					inactive.Add(c);
			}
			// An EZGUI button calls its script by Invoke, which reaches a script on a switched-off object too (the
			// run's Menu button calls MenuScript, whose object is off during the run): such one when no live one is there.
			if (found.Count == 0)
				found = inactive;
			if (found.Count == 0)
			{
				m_Out.WriteLine("error: no " + (objectName != null ? objectName + "/" : "") + typeName + " to press");
				return;
			}
			if (found.Count > 1)
			{
				List<string> names = new List<string>();
				foreach (Component c in found)
					names.Add(c.gameObject.name + "/" + typeName);
				m_Out.WriteLine("error: " + found.Count + " objects have " + typeName + ", say which: " + string.Join(", ", names));
				return;
			}
			Component target1 = found[0];
			MethodInfo m = target1.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public, null, Type.EmptyTypes, null);
			if (m == null)
			{
				m_Out.WriteLine("error: " + typeName + " has no method " + method + "()");
				return;
			}
			if (InputBlocked())
			{
				m_Out.WriteLine("error: input is blocked (UIManager.blockInput)");
				return;
			}
			try
			{
				object result = m.Invoke(target1, null);
				if (result is IEnumerator && target1 is MonoBehaviour)
					((MonoBehaviour)target1).StartCoroutine((IEnumerator)result);
			}
			catch (TargetInvocationException e)
			{
				EngineHost.Log("Exception in " + typeName + "." + method + ": " + e.InnerException);
			}
			Frames(1);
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
				Renderer r = go.GetComponent<Renderer>();
				if (r == null || !r.isVisible || Transparent(r))
					continue;
				Vector3 point;
				if (!ScreenPoint(r, out point))
					continue;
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

		// The middle of the part of the renderer's box that is on the screen, seen by a camera drawing its layer.
		static bool ScreenPoint(Renderer r, out Vector3 point)
		{
			point = Vector3.zero;
			Bounds b = r.bounds;
			foreach (GameObject go in EngineHost.SceneObjects)
			{
				Camera cam = go.GetComponent<Camera>();
				if (cam == null || !cam.enabled || !go.activeInHierarchy || (cam.cullingMask & (1 << r.gameObject.layer)) == 0)
					continue;
				Vector3 center = cam.WorldToScreenPoint(b.center);
				if (center.z <= 0)
					continue;
				Vector3 min = cam.WorldToScreenPoint(new Vector3(b.center.x - b.extents.x, b.center.y - b.extents.y, b.center.z));
				Vector3 max = cam.WorldToScreenPoint(new Vector3(b.center.x + b.extents.x, b.center.y + b.extents.y, b.center.z));
				float x0 = Mathf.Max(Mathf.Min(min.x, max.x), 0), x1 = Mathf.Min(Mathf.Max(min.x, max.x), Screen.width);
				float y0 = Mathf.Max(Mathf.Min(min.y, max.y), 0), y1 = Mathf.Min(Mathf.Max(min.y, max.y), Screen.height);
				if (x0 > x1 || y0 > y1)
					continue;
				point = new Vector3((x0 + x1) / 2, (y0 + y1) / 2, 0);
				return true;
			}
			return false;
		}
	}
}
