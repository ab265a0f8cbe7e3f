// Stand-ins for 2D Toolkit's sprites and text mesh and EasyFont's text mesh, which can't be had
// here: each keeps what it would draw, and ToString tells it.
using UnityEngine;

public class tk2dSprite : Component
{
	public string spriteName = "";
	public Color color = new Color(1f, 1f, 1f, 1f);

	public void SetSprite(string name) { spriteName = name; }

	public override string ToString() { return spriteName + " at " + transform; }
}

public class tk2dClippedSprite : tk2dSprite
{
	public Vector2 clipTopRight = Vector2.one;

	public override string ToString() { return "clip " + clipTopRight; }
}

public class tk2dSlicedSprite : tk2dSprite
{
	public Vector2 dimensions;

	public override string ToString() { return dimensions + " " + color; }
}

public class tk2dTextMesh : Component
{
	public string text = "";

	public override string ToString() { return text; }
}

public class EasyFontTextMesh : Component
{
	public string text = "";

	public override string ToString() { return text; }
}
