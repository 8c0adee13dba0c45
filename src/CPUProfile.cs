/*
 * Holds one profile's display data: a GameObject, a name, a sprite texture, per-frame textures,
 * colors and materials, and a level. The constructor starts every array empty and the level at 1,
 * and Destroy tears down the profile GameObject together with the graphics of its "Profile" child.
 */
using UnityEngine;

public class CPUProfile {
	public GameObject profile;
	public string name;
	public Texture profileSprite;
	public Texture[] frameTextures;
	public Color[] frameColors;
	public Material[] frameMaterials;
	public int level;

	public CPUProfile() {
		profile = null;
		name = string.Empty;
		profileSprite = null;
		frameTextures = new Texture[0];
		frameColors = new Color[0];
		frameMaterials = new Material[0];
		level = 1;
	}
	
	/// <summary>
	/// Frees the "Profile" child's SpriteRenderer main texture, then its sprite, and then the
	/// GameObject itself; each step looks up the child again and null-checks every link, so a
	/// missing child, renderer, texture or sprite just skips that step.
	/// </summary>
	public void Destroy() {
		if (profile != null)
			if (profile.transform.Find("Profile") != null)
			if (profile.transform.Find("Profile").GetComponent<SpriteRenderer>() != null)
			if (profile.transform.Find("Profile").GetComponent<SpriteRenderer>().material.mainTexture != null)
				Object.Destroy(profile.transform.Find("Profile").GetComponent<SpriteRenderer>().material.mainTexture);
		if (profile != null)
			if (profile.transform.Find("Profile") != null)
			if (profile.transform.Find("Profile").GetComponent<SpriteRenderer>() != null)
			if (profile.transform.Find("Profile").GetComponent<SpriteRenderer>().sprite != null)
				Object.Destroy(profile.transform.Find("Profile").GetComponent<SpriteRenderer>().sprite);
		if (profile != null)
				Object.Destroy(profile);
	}
}
