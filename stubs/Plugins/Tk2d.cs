// Stand-in for the bought 2D Toolkit (not the asset itself): text meshes, sprites, a text input and a
// scrollbar that hold their state and draw nothing.
using UnityEngine;

public class tk2dTextMesh : MonoBehaviour
{
	public string text = string.Empty;
	public Color color = Color.white;
	/// <summary>A real mesh rebuilds here; this one draws nothing.</summary>
	public void Commit() { }
}

public class tk2dBaseSprite : MonoBehaviour
{
	public Color color = Color.white;
	public int spriteId;
	public string spriteName = string.Empty;
	public void SetSprite(string name) { spriteName = name; }
	public void SetSprite(int id) { spriteId = id; }
}

public class tk2dSprite : tk2dBaseSprite { }

public class tk2dUITextInput : MonoBehaviour
{
	public string Text = string.Empty;
	public bool IsFocus { get; private set; }
	public void SetFocus(bool focus) { IsFocus = focus; }
}

public class tk2dUIScrollbar : MonoBehaviour
{
	public float Value;
}
