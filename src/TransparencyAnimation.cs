/*
 * Every frame applies alphaValue to this object's sprite, keeping its RGB, and to the optional
 * text mesh, whose colour is forced to white.
 */
using UnityEngine;

public class TransparencyAnimation : MonoBehaviour
{
    private tk2dSprite selfSprite;
	
	public float alphaValue;
	
	public TextMesh textMesh;
	
    private void Awake()
    {
        selfSprite = GetComponent<tk2dSprite>();
    }

    void Update()
    {
        selfSprite.color = new Color(selfSprite.color.r, selfSprite.color.g, selfSprite.color.b, alphaValue);
		if(textMesh != null)
		{
			textMesh.color = new Color(1f, 1f, 1f, alphaValue);
		}
    }
}
