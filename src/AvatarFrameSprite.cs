using UnityEngine;

/// <summary>
/// A cached frame sprite, keyed by frame id.
/// </summary>
public class AvatarFrameSprite
{
	public string id;
	public Sprite sprite;
}
