/*
 * Runs the game without Unity's player. The Session constructor resets the Engine, seeds Random,
 * installs a scene loader and loads the logos scene. Main reads command lines from a file or from
 * standard input, and Run turns each line into input changes, simulated UI actions or counted
 * calls to Engine.Frame. Objects are found by name or slash path. Get and Set read and write
 * members by reflection, and PrintScreen lists the open panels and the shown text. A command that
 * throws has its message printed after "!", and the loop goes on.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace Player
{
	/// <summary>
	/// Stands in for the Unity player: builds each scene the game loads and runs the frame loop
	/// from typed commands. PLAYER_SEED seeds Random; PLAYERPREFS_FILE names the stored preferences.
	/// </summary>
	public class Session
	{
		/// <summary>
		/// All printing goes through this writer.
		/// </summary>
		public TextWriter output = Console.Out;

		/// <summary>A click, a key press or typing takes this many frames, as a person's hand would.</summary>
		public const int ClickFrames = 5;

		/// <summary>
		/// The lists are cleared here and again on every load, so objects from the previous scene
		/// are never listed or notified.
		/// </summary>
		public static void RegisterScenes()
		{
			Builder.panels.Clear();
			Builder.changeBindings.Clear();
			Engine.SceneLoader = name =>
			{
				Builder.panels.Clear();
				Builder.changeBindings.Clear();
				if (name == MenuScenes.Logos) MenuScenes.BuildLogos();
				else if (name == MainControl.SCENE_NAMES[0]) MenuScenes.BuildStart();
				else if (name == MainControl.SCENE_NAMES[1]) MenuScenes.BuildLoading();
				else
				{
					// Index 0 is the start scene and index 1 the loading scene, so index 2 is
					// world 0 and index 4 is world 2. An unknown name gives -1 - 2 = -3 and
					// throws.
					int world = Array.IndexOf(MainControl.SCENE_NAMES, name) - 2;
					if (world < 0) throw new ArgumentException("No scene named " + name);
					WorldScenes.Build(world);
				}
			};
		}

		/// <summary>Starts the program on the logos scene, as the player would.</summary>
		public Session(int seed)
		{
			// The invariant culture lets every float parse and print with a '.' on any machine.
			CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
			Engine.Reset();
			UnityEngine.Random.InitState(seed);
			RegisterScenes();
			Engine.LoadScene(MenuScenes.Logos);
		}

		public static int Main(string[] args)
		{
			// A missing or unparsable PLAYER_SEED gives seed 1.
			int seed = int.TryParse(Environment.GetEnvironmentVariable("PLAYER_SEED"), out int s) ? s : 1;
			Session session = new Session(seed);
			// A first argument names a script file; without one, commands come from the console.
			TextReader input = args.Length > 0 ? new StreamReader(args[0]) : Console.In;
			session.output.WriteLine("Started on scene " + Application.loadedLevelName + ". Type 'help' for the commands.");
			string line;
			// The loop ends on a quit request from the game, at end of input, or on a "quit" line.
			while (!Application.quitRequested && (line = input.ReadLine()) != null)
			{
				if (line.Trim() == "quit") break;
				try { session.Run(line); }
				catch (Exception e) { session.output.WriteLine("! " + e.Message); }
			}
			if (Application.quitRequested) session.output.WriteLine("The game quit.");
			return 0;
		}

		public void Frames(int count)
		{
			// Stops early if the game asks to quit part way through.
			for (int i = 0; i < count && !Application.quitRequested; i++) Engine.Frame();
		}

		/// <summary>Runs one command line; see the README for the list.</summary>
		public void Run(string line)
		{
			// Only " #" with a space before it starts a trailing comment: "frames 10 # settle"
			// becomes ["frames", "10"], while a line whose first word begins with "#" is skipped.
			int comment = line.IndexOf(" #", StringComparison.Ordinal);
			string[] w = (comment >= 0 ? line.Substring(0, comment) : line).Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
			if (w.Length == 0 || w[0].StartsWith("#")) return;
			string rest = string.Join(" ", w.Skip(1));
			switch (w[0])
			{
				case "frames": Frames(int.Parse(w[1])); break;
				// Seconds are turned into frames: if Time.step were 0.02, "wait 1" would run 50
				// frames.
				case "wait": Frames((int)Math.Round(float.Parse(w[1]) / Time.step)); break;
				case "press":
					// The key is down for exactly one frame, then up for one.
					Input.SetKey(Key(w[1]), true); Frames(1);
					Input.SetKey(Key(w[1]), false); Frames(1);
					break;
				case "hold": Input.SetKey(Key(w[1]), true); break;
				case "release": Input.SetKey(Key(w[1]), false); break;
				// Axis names may contain spaces: "axis Mouse X 0.5" sets "Mouse X" to 0.5.
				case "axis": Input.SetAxis(string.Join(" ", w.Skip(1).Take(w.Length - 2)), float.Parse(w[w.Length - 1])); break;
				case "mouse": Input.SetMouseButton(int.Parse(w[1]), w[2] == "down"); break;
				case "click": Click(w[1]); break;
				case "gui": GUI.Click(w[1], w.Length > 2 ? int.Parse(w[2]) : 1); Frames(1); break;
				case "type": TypeText(w[1], string.Join(" ", w.Skip(2))); break;
				case "slide": Slide(w[1], float.Parse(w[2])); break;
				case "enter":
				case "leave":
					// In "enter T with O", the word "with" is never checked; without a fourth word
					// the other object is Hero.
					Engine.Trigger(Find(w[1]), w.Length > 3 ? Find(w[3]) : Find("Hero"), w[0] == "enter");
					Frames(ClickFrames);
					break;
				case "collide":
					// Without a second object, a new GameObject named "Obstacle" with a Collider
					// is made for the hit.
					Engine.Collide(Find(w[1]), w.Length > 3 ? Find(w[3]).collider : new GameObject("Obstacle").AddComponent<Collider>(), null);
					Frames(1);
					break;
				case "ground":
					// Sets every WheelCollider in the object's hierarchy, not just the one on the
					// object itself.
					foreach (WheelCollider wheel in Components<WheelCollider>(Find(w[1]))) wheel.isGrounded = w[2] == "on";
					break;
				case "move": Find(w[1]).transform.position = new Vector3(float.Parse(w[2]), float.Parse(w[3]), float.Parse(w[4])); break;
				case "velocity": Find(w[1]).GetComponent<Rigidbody>().velocity = new Vector3(float.Parse(w[2]), float.Parse(w[3]), float.Parse(w[4])); break;
				case "screen": PrintScreen(); break;
				case "get": output.WriteLine(rest + " = " + Get(rest)); break;
				case "set": Set(w[1], w[2], w[3]); break;
				case "help": output.WriteLine("frames N | wait S | press K | hold K | release K | axis A V | mouse B down|up | click B | gui L [n] | type I TEXT | slide S V | enter T [with O] | leave T [with O] | collide O [with O2] | ground O on|off | move O X Y Z | velocity O X Y Z | screen | get O Component.field | get Type.staticField | set O Component.field V | quit"); break;
				default: output.WriteLine("! unknown command " + w[0]); break;
			}
		}

		/// <summary>
		/// Key names ignore case, so "space" parses as KeyCode.Space.
		/// </summary>
		static KeyCode Key(string name) { return (KeyCode)Enum.Parse(typeof(KeyCode), name, true); }

		/// <summary>A live object by name or path, the one shown when several share the name.</summary>
		public static GameObject Find(string path)
		{
			GameObject[] all = Engine.Objects.Where(go => Matches(go, path)).ToArray();
			// An active match wins; an inactive match is returned only if no match is active.
			GameObject found = all.FirstOrDefault(go => go.activeInHierarchy) ?? all.FirstOrDefault();
			if (found == null) throw new ArgumentException("no object " + path);
			return found;
		}

		static bool Matches(GameObject go, string path)
		{
			string[] parts = path.Split('/');
			Transform t = go.transform;
			// The path is matched from its last part upward, so "Menu/Btn_Quit" matches a Btn_Quit
			// whose parent is Menu, whatever lies above Menu.
			for (int i = parts.Length - 1; i >= 0; i--, t = t.parent)
				if (t == null || t.gameObject.name != parts[i]) return false;
			return true;
		}

		static IEnumerable<T> Components<T>(GameObject root) where T : Component
		{
			List<T> list = new List<T>();
			// Depth-first walk that includes the root itself.
			Stack<Transform> todo = new Stack<Transform>(new[] { root.transform });
			while (todo.Count > 0)
			{
				Transform t = todo.Pop();
				T c = t.GetComponent<T>();
				if (c != null) list.Add(c);
				for (int i = 0; i < t.childCount; i++) todo.Push(t.GetChild(i));
			}
			return list;
		}

		/// <summary>A click reaches a shown button whose cover is not up, as a tk2d button's would.</summary>
		public void Click(string name)
		{
			GameObject go = Find(name);
			ButtonHelper button = go.GetComponent<ButtonHelper>();
			if (!go.activeInHierarchy || button == null)
			{
				output.WriteLine("! " + name + " is not a shown button");
				return;
			}
			// Only direct children count as covers.
			for (int i = 0; i < go.transform.childCount; i++)
				if (go.transform.GetChild(i).gameObject.activeSelf && go.transform.GetChild(i).gameObject.name.EndsWith("Blocker"))
				{
					output.WriteLine("! " + name + " is blocked");
					return;
				}
			// The button's method runs at once, then ClickFrames frames pass so the game can
			// react.
			button.CallMethod();
			Frames(ClickFrames);
		}

		public void TypeText(string name, string text)
		{
			GameObject go = Find(name);
			// Clicking the input's button children first matches what a person does, clicking the
			// box before typing.
			for (int i = 0; i < go.transform.childCount; i++)
				if (go.transform.GetChild(i).GetComponent<ButtonHelper>() != null) Click(go.transform.GetChild(i).gameObject.name);
			tk2dUITextInput input = go.GetComponent<tk2dUITextInput>();
			input.SetFocus(true);
			input.Text = text;
			Notify(go);
			Frames(ClickFrames);
		}

		public void Slide(string name, float value)
		{
			GameObject go = Find(name);
			go.GetComponent<tk2dUIScrollbar>().Value = value;
			Notify(go);
			Frames(1);
		}

		static void Notify(GameObject go)
		{
			// Only objects bound by Builder.Slider or by a profile slot get a message; others
			// change silently.
			if (Builder.changeBindings.TryGetValue(go, out var binding)) binding.target.SendMessage(binding.method);
		}

		/// <summary>Prints the open panels and every text shown under active objects.</summary>
		public void PrintScreen()
		{
			// The check on p leaves out panels that test false as Unity objects.
			output.WriteLine("[" + Application.loadedLevelName + "] open: " + string.Join(", ", Builder.panels.Where(p => p && p.activeInHierarchy).Select(p => p.name)));
			foreach (GameObject go in Engine.Objects)
			{
				if (!go.activeInHierarchy) continue;
				tk2dTextMesh text = go.GetComponent<tk2dTextMesh>();
				if (text != null && !string.IsNullOrEmpty(text.text)) output.WriteLine("  " + go.name + ": " + text.text);
				// Mission markers print their sprite colour, since that is what shows whether a
				// mission is available.
				if (go.name.EndsWith("_MissionAvailable")) output.WriteLine("  " + go.name + ": " + go.GetComponent<tk2dSprite>().color);
				tk2dUITextInput input = go.GetComponent<tk2dUITextInput>();
				if (input != null) output.WriteLine("  " + go.name + ": [" + input.Text + "]" + (input.IsFocus ? " (focus)" : ""));
			}
			if (GUI.labels.Count > 0) output.WriteLine("  GUI: " + string.Join(" | ", GUI.labels));
		}

		/// <summary>"Object Component.member[.member]" or "Type.staticMember[.member]".</summary>
		public static object Get(string what)
		{
			// One word reads a static member; two words read a component on an object, so object
			// names with spaces can't be read.
			string[] parts = what.Split(' ');
			if (parts.Length == 1)
			{
				string[] statics = parts[0].Split('.');
				return Walk(GameType(statics[0]), null, statics.Skip(1).ToArray());
			}
			string[] path = parts[1].Split('.');
			object component = Component(Find(parts[0]), path[0]);
			return Walk(component.GetType(), component, path.Skip(1).ToArray());
		}

		static object Component(GameObject go, string typeName)
		{
			// GetComponent<T>() is called by reflection because the type is only known by name.
			return typeof(GameObject).GetMethod("GetComponent", Type.EmptyTypes).MakeGenericMethod(GameType(typeName)).Invoke(go, null);
		}

		/// <summary>Sets an inspector field, as the editor would: "Object Component.field value".</summary>
		public static void Set(string objectName, string member, string value)
		{
			string[] path = member.Split('.');
			object component = Component(Find(objectName), path[0]);
			// Only one field below the component is reached, and GetField with no flags finds
			// public fields only.
			FieldInfo field = component.GetType().GetField(path[1]);
			// Enums parse by member name; anything else goes through Convert.ChangeType, so "set
			// Hero X.speed 2.5" stores 2.5 in a float field.
			field.SetValue(component, field.FieldType.IsEnum ? Enum.Parse(field.FieldType, value) : Convert.ChangeType(value, field.FieldType, CultureInfo.InvariantCulture));
		}

		static object Walk(Type type, object value, string[] path)
		{
			foreach (string member in path)
			{
				BindingFlags flags = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;
				FieldInfo f = type.GetField(member, flags);
				// A field is tried before a property, public or not; the next type comes from the
				// runtime value, so a null part way along makes the next step throw.
				object next = f != null ? f.GetValue(value) : type.GetProperty(member, flags).GetValue(value);
				value = next;
				type = next?.GetType();
			}
			// Arrays print comma-joined and lists print in brackets.
			if (value is Array a) return string.Join(", ", a.Cast<object>());
			if (value is System.Collections.IList l) return "[" + string.Join(", ", l.Cast<object>()) + "]";
			return value;
		}

		static Type GameType(string name)
		{
			// Looks in the game's assembly, then the tk2d assembly, then UnityEngine with its
			// namespace added, so "Rigidbody" finds UnityEngine.Rigidbody.
			return typeof(MainControl).Assembly.GetType(name) ?? typeof(tk2dTextMesh).Assembly.GetType(name) ?? typeof(GameObject).Assembly.GetType("UnityEngine." + name);
		}
	}
}
