// Stand-in for 2D Toolkit (tk2d): the sprite components that the menus switch by name, tint and
// order. Nothing is drawn; the chosen sprite name, colour, sorting order and clip rectangle are kept.
using UnityEngine;

/// <summary>
/// What the three sprite kinds share. They are told apart by their own types, so each derives from
/// this base and not from one another.
/// </summary>
public class tk2dBaseSprite : MonoBehaviour
{
	/// <summary>The name last given to SetSprite (null until then).</summary>
	public string spriteName { get; private set; }

	public Color color = Color.white;

	public int SortingOrder;

	public void SetSprite(string name)
	{
		spriteName = name;
	}
}

public class tk2dSprite : tk2dBaseSprite
{
}

public class tk2dSlicedSprite : tk2dBaseSprite
{
}

public class tk2dClippedSprite : tk2dBaseSprite
{
	/// <summary>The visible part of the sprite, in 0..1 of its size.</summary>
	public Rect ClipRect = new Rect(0, 0, 1, 1);
}

/// <summary>A sprite collection, named by tk2dRuntime.ISpriteCollectionForceBuild.</summary>
public class tk2dSpriteCollectionData : MonoBehaviour
{
}
