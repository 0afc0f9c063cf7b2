using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace Player
{
	/// <summary>
	/// Puts objects and components together as a scene file would hold them: names, parents,
	/// inspector fields.
	/// </summary>
	public static class Builder
	{
		/// <summary>Windows, panels and popups of the scene being played, for the screen listing.</summary>
		public static readonly List<GameObject> panels = new List<GameObject>();

		/// <summary>The method a slider or a text input calls when its value changes.</summary>
		public static readonly Dictionary<GameObject, (MonoBehaviour target, string method)> changeBindings = new Dictionary<GameObject, (MonoBehaviour, string)>();

		public static AudioClip clickSound = new AudioClip("click", 0.2f);

		public static GameObject Obj(string name, Transform parent = null, bool active = true)
		{
			GameObject go = new GameObject(name);
			if (parent != null) go.transform.parent = parent;
			if (!active) go.SetActive(false);
			return go;
		}

		public static GameObject At(string name, Transform parent, float x, float y, float z, float yaw = 0)
		{
			GameObject go = Obj(name, parent);
			go.transform.position = new Vector3(x, y, z);
			go.transform.rotation = Quaternion.Euler(0, yaw, 0);
			return go;
		}

		public static T Add<T>(string name, Transform parent = null, bool active = true) where T : Component
		{
			return Obj(name, parent, active).AddComponent<T>();
		}

		public static GameObject Panel(string name, Transform parent = null, bool active = true)
		{
			GameObject go = Obj(name, parent, active);
			panels.Add(go);
			return go;
		}

		public static tk2dTextMesh Text(string name, Transform parent, string text = "")
		{
			tk2dTextMesh mesh = Add<tk2dTextMesh>(name, parent);
			mesh.text = text;
			return mesh;
		}

		public static GameObject Label(string name, Transform parent, LocalizedStringsList.ID id)
		{
			tk2dTextMesh mesh = Text(name, parent);
			mesh.gameObject.AddComponent<LocalizedText>().referenceIndex = (int)id;
			return mesh.gameObject;
		}

		public static ButtonHelper Button(string name, Transform parent, MonoBehaviour target, string method, LocalizedStringsList.ID? label = null)
		{
			GameObject go = Obj(name, parent);
			ButtonHelper button = go.AddComponent<ButtonHelper>();
			button.m_sprite = go.AddComponent<tk2dSprite>();
			button.methodInvoker = target;
			button.methodToInvoke = method;
			button.soundFX = clickSound;
			if (label.HasValue) Label(name + "_Label", go.transform, label.Value);
			return button;
		}

		/// <summary>A cover over a button: while it is active, the button can't be clicked.</summary>
		public static GameObject Blocker(string name, ButtonHelper button)
		{
			return Obj(name + "Blocker", button.transform);
		}

		/// <summary>A popup's button group: its first button confirms (PopUpOk), a second one declines (PopUpCancel).</summary>
		public static GameObject PopUpGroup(string name, Transform popUp, MonoBehaviour hud, string ok, LocalizedStringsList.ID okLabel, string cancel = null, LocalizedStringsList.ID cancelLabel = default)
		{
			GameObject group = Obj(name, popUp);
			Button(ok, group.transform, hud, "PopUpOk", okLabel);
			if (cancel != null) Button(cancel, group.transform, hud, "PopUpCancel", cancelLabel);
			return group;
		}

		public static tk2dUIScrollbar Slider(string name, Transform parent, MonoBehaviour target, string method)
		{
			tk2dUIScrollbar bar = Add<tk2dUIScrollbar>(name, parent);
			changeBindings[bar.gameObject] = (target, method);
			return bar;
		}

		public static AudioSource Audio(GameObject go)
		{
			return go.AddComponent<AudioSource>();
		}

		public static ScreenFade Fade(Transform parent = null)
		{
			ScreenFade fade = Add<ScreenFade>("ScreenFade", parent);
			fade.m_sprite = fade.gameObject.AddComponent<tk2dSprite>();
			fade.m_sprite.color = new Color(0, 0, 0, 1);
			return fade;
		}

		/// <summary>
		/// Gives every text, sprite, scrollbar and object field still empty an object named after the
		/// field, under the parent that the first matching name prefix picks.
		/// </summary>
		public static void Fill(object component, Transform fallback, params (string prefix, Transform parent)[] parents)
		{
			foreach (FieldInfo field in component.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
			{
				if (field.GetValue(component) is UnityEngine.Object existing && existing) continue;
				Transform parent = fallback;
				foreach (var p in parents)
					if (field.Name.StartsWith(p.prefix, StringComparison.Ordinal)) { parent = p.parent; break; }
				if (field.FieldType == typeof(GameObject))
					field.SetValue(component, Obj(field.Name, parent));
				else if (field.FieldType == typeof(tk2dTextMesh))
					field.SetValue(component, Text(field.Name, parent));
				else if (field.FieldType == typeof(tk2dBaseSprite) || field.FieldType == typeof(tk2dSprite))
					field.SetValue(component, Add<tk2dSprite>(field.Name, parent));
			}
		}
	}
}
