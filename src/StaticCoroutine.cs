/*
 * Downloads profile pictures for CPU opponents through one scene instance that Awake records, so
 * static callers can start and stop its coroutines. DoCoroutine packs the URL, renderer and CPU
 * name into one object array, because starting a coroutine by name passes a single argument. Each
 * finished download sets a sprite on the renderer, stores a texture on cpuProfile entries whose
 * name matches and counts toward GameManager.cpuCounters; once that reaches cpuTotal, the profiles
 * go to gambleBehavior.CPUInfo and isQuering is cleared.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
public class StaticCoroutine: MonoBehaviour {
	
	/// <summary>
	/// The last instance to wake wins; the static methods need it set, so a StaticCoroutine must
	/// already be awake in a scene.
	/// </summary>
	public static StaticCoroutine instance;
 
	private void Awake()
	{
		instance = this;   
	}   
	

	
	/// <summary>
	/// paras must hold the URL, the SpriteRenderer and the CPU name, in that order.
	/// </summary>
	private IEnumerator LoadCPUProfile(object[] paras){
		string url = paras[0] as string;
		SpriteRenderer sprite = paras[1] as SpriteRenderer;
		string name = paras[2] as string;
		WWW www = new WWW (url);
		yield return www;
		// For one fixed address the download is ignored and originalTexture is used, and the
		// counter rises once whether or not any name matches.
		if(url == "https://lh3.googleusercontent.com/-XdUIqdMkCWA/AAAAAAAAAAI/AAAAAAAAAAA/4252rscbv5M/photo.jpg"){
			Sprite spriteImage = Sprite.Create(GameManager.originalTexture,
			                                   new Rect(0, 0, GameManager.originalTexture.width, GameManager.originalTexture.height),
			                                   new Vector2(0.5f,0.5f),100);
			if(sprite != null)
			{
				sprite.sprite = spriteImage;
			}
			for(int i = 0 ; i < GameManager.cpuProfile.Length ; i++)
			{
				if(GameManager.cpuProfile[i].name == name)
				{
					GameManager.cpuProfile[i].profileSprite = GameManager.originalTexture;
				}
			}
			GameManager.cpuCounters++;
			
			if(GameManager.cpuCounters >= GameManager.cpuTotal && GameManager.gambleBehavior != null)
			{
				GameManager.gambleBehavior.CPUInfo(GameManager.cpuProfile);
				GameManager.isQuering = false;
			}
			
		}
		else{
			if(www.isDone)
			{
				Texture2D temp = www.texture;
				// Both sides must differ from 8: an 8x100 texture takes the fallback branch, while
				// a usable one is rescaled in place to 129x129.
				if(temp.width != 8 && temp.height != 8)
				{
					
					TextureScale.Bilinear(temp, 129, 129);
					if(sprite != null)
					{
						// The centred pivot and 100 pixels per unit make a 129-pixel texture span
						// 1.29 world units.
						Sprite spriteImage = Sprite.Create(temp,
						                                   new Rect(0, 0, temp.width, temp.height),
						                                   new Vector2(0.5f,0.5f),100);
						
						
						sprite.sprite = spriteImage;
					}
					
					for(int i = 0 ; i < GameManager.cpuProfile.Length ; i++)
					{
						if(GameManager.cpuProfile != null)
						{
							if(GameManager.cpuProfile[i].name == name)
							{
								GameManager.cpuProfile[i].profileSprite = temp;
								// Here the counter rises once per matching entry, so two profiles
								// that share a name add two.
								GameManager.cpuCounters++;

								if(GameManager.cpuCounters >= GameManager.cpuTotal && GameManager.gambleBehavior != null)
								{
									GameManager.gambleBehavior.CPUInfo(GameManager.cpuProfile);
									GameManager.isQuering = false;
								}
							}
						}
					}
					
				}
				else{
					if(sprite != null)
					{
						Sprite spriteImage = Sprite.Create(GameManager.originalTexture,
						                                   new Rect(0, 0, GameManager.originalTexture.width, GameManager.originalTexture.height),
						                                   new Vector2(0.5f,0.5f),100);
						sprite.sprite = spriteImage;
					}
					
					// A renderer that is gone still counts, so the query completes.
					for(int i = 0 ; i < GameManager.cpuProfile.Length ; i++)
					{
						if(GameManager.cpuProfile != null)
						{
							if(GameManager.cpuProfile[i].name == name)
							{
								GameManager.cpuProfile[i].profileSprite = GameManager.originalTexture;
								GameManager.cpuCounters++;

								if(GameManager.cpuCounters >= GameManager.cpuTotal && GameManager.gambleBehavior != null)
								{
									GameManager.gambleBehavior.CPUInfo(GameManager.cpuProfile);
									GameManager.isQuering = false;
								}
							}
						}
					}
				}
			}
		}
	}
	
	public static void DoCoroutine(string tempUrl,SpriteRenderer tempSprite,string name){
		
		
		// A null renderer starts no download, so that call never adds to cpuCounters.
		if(tempSprite != null)
		{
			object[] para = new object[] { tempUrl,tempSprite,name};
			instance.StartCoroutine("LoadCPUProfile",para);
		}
	}
	
	/// <summary>
	/// Stopped downloads never finish, so their profiles are never counted toward cpuTotal.
	/// </summary>
	public static void StopAll(){
		instance.StopAllCoroutines();
	}
}
