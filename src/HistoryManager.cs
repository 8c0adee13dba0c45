/*
 * Builds and scrolls a list of past game results. Initialization sets up the label materials and
 * the localized title, rebuilds the rows from GameManager.historyData, computes the scroll limit
 * and plays the intro animation. UpdateInformation is then called repeatedly to move the list
 * anchor toward goal, which other code may also set. Transition returns the pooled rows to the
 * spawner before the outro animation, and Close hides the panel. PopulateList, Initialization and
 * Motion all read or write goal and maxBoundary.
 */
using System;
using System.Collections.Generic;
using PathologicalGames;
using UnityEngine;

public class HistoryManager : MonoBehaviour
{
	public Transform historyList_Anchor;
	/// <summary>
	/// Target vertical world position of the list anchor. PopulateList resets it to -0.35, and
	/// Motion clamps it.
	/// </summary>
	public float goal;
	public GameObject history_Obj;
	public Animation history_Anim;
	public tk2dSprite titleSprite;
	public Transform spawnerTransform;
	private float maxBoundary;
	public Transform resolution_Transform;

	public Material dateMaterial;
	public Material dateChildMaterial;
	public Material timeMaterial;
	public Material timeChildMaterial;
	public Material resultMaterial;
	public Material resultChildMaterial;
	public TextMesh defaultText;

	private List<Transform> historyList_Transforms = new List<Transform>();
	/// <summary>
	/// How far goal may overshoot either end of its range while a touch is held.
	/// </summary>
	private float boundaryMargin = 0.5f;

	#region MonoBehaviour

	void Awake()
	{
		GameManager.SceneResolution(resolution_Transform, false);
	}

	#endregion

	#region Public

	public void Initialization()
	{
		ChangeMat (new Material[]{ dateMaterial, dateChildMaterial, timeMaterial, timeChildMaterial, resultMaterial,resultChildMaterial });
		LanguageSetting();

		history_Obj.SetActive(true);

		PopulateList();

		// Rows are spaced one unit apart, so each count past six adds a unit of scroll. For
		// example, 9 gives (0.13 + 3) * GameManager.scale.
		if( GameManager.gameSave.historyCounts >= 6)
		{
			maxBoundary = 0.13f + ( GameManager.gameSave.historyCounts - 6 );
			maxBoundary *= GameManager.scale;
		}
		else
		{
			maxBoundary = 0f;
		}

		history_Anim.Play("History_In");
	}

	public bool IsPlaying()
	{
		return history_Anim.isPlaying;
	}

	public void Transition()
	{
		// Reparenting rows changes the anchor's children while they are enumerated, so the outer
		// loop repeats until none remain.
		while (historyList_Anchor.childCount > 0) {
			foreach (Transform spawn in historyList_Anchor) {
				spawn.parent = spawnerTransform;
				PoolManager.Pools["CardSpawner"].Despawn (spawn);
			}
		}
		history_Anim.Play ("History_Out");

	}

	public void Close()
	{
		history_Obj.SetActive(false);
	}

	public void UpdateInformation()
	{
		Motion(historyList_Anchor);
	}

	private void Motion(Transform main)
	{
		// Limits goal to its range plus the margin. Below six entries this is -0.35 ± 0.5, so
		// -0.85 to 0.15.
		if( GameManager.gameSave.historyCounts >= 6)
		{
			maxBoundary = 0.13f + ( GameManager.gameSave.historyCounts - 6 );
			maxBoundary *= GameManager.scale;
			goal = Mathf.Clamp(goal, -boundaryMargin, maxBoundary + boundaryMargin);
		}
		else
		{
			goal = Mathf.Clamp(goal, -0.35f - boundaryMargin, -0.35f + boundaryMargin);
		}

		// While touching, the anchor follows goal exactly, with no easing.
		if (Input.touchCount > 0) 
		{
			main.position = new Vector3 (main.position.x, goal, main.position.z);
		} 
		else if (goal > maxBoundary || goal > -0.35f || goal < -0.35f)
		{
			// After release, goal is pulled back inside -0.35 to maxBoundary (exactly -0.35 for
			// short lists). The anchor then eases toward it at Time.deltaTime * 10 per frame.
			if (GameManager.gameSave.historyCounts >= 6)
			{
				if (goal > maxBoundary)
					goal = maxBoundary;
			}
			else
			{
				if (goal > -0.35f)
					goal = -0.35f;
			}

			if (goal < -0.35f)
				goal = -0.35f;

			main.position = Vector3.Lerp (main.position, new Vector3 (main.position.x, goal, main.position.z),
				Time.deltaTime * 10);
		} 
		else 
		{
			main.position = Vector3.Lerp (main.position, new Vector3 (main.position.x, goal, main.position.z),
				Time.deltaTime * 10);
		}

	}

	#endregion

	// ====== [ 언어 적용 ] ====== //
	void LanguageSetting()
	{
		titleSprite.SetSprite (titleSprite.name + GameManager.language_Type);
	}

	void PopulateList()
	{
		historyList_Anchor.localPosition = Vector3.zero;
		goal = -0.35f;
		historyList_Transforms = new List<Transform>();

		long timestampValue = 0;
		// Turns every Date into a long so the sort and filter below can parse it. A missing or
		// unparseable Date becomes 0.
		for (int i = 0; i < GameManager.historyData.Count; i++) 
		{
			if (GameManager.historyData[i] ["Date"] != null) 
			{
				if (!long.TryParse ("" + GameManager.historyData [i] ["Date"], out timestampValue)) 
				{
					GameManager.historyData[i]["Date"] = 0;
				}
				else
				{
					GameManager.historyData[i]["Date"] = timestampValue;
				}
			}
			else
			{
				GameManager.historyData[i]["Date"] = 0;
			}
		}
		int listCount = 1;

		// Newest first: compares b to a, so larger timestamps sort earlier. Every Date was
		// normalised to a long above (a missing one to 0), so Parse here only meets those values.
		GameManager.historyData.Sort((a, b) => long.Parse(b["Date"].ToString()).CompareTo(long.Parse(a["Date"].ToString())));

		for(int i = 0; i < GameManager.historyData.Count; i++)
		{
			// Rows whose Date was missing or failed to parse were set to 0 above and are skipped
			// here, as are rows with no DidWin, so listCount counts only shown rows.
			if (long.Parse(GameManager.historyData[i]["Date"].ToString()) != 0 && GameManager.historyData[i]["DidWin"] != null)
			{
				string signed = string.Empty;
				Transform historyList = PoolManager.Pools["CardSpawner"].Spawn("History", historyList_Anchor);
				historyList.localScale = new Vector3 (1f, 1f, 1f);
				// Won rows show the amount with a leading "+"; lost rows show it unsigned.
				if (bool.Parse(GameManager.historyData[i]["DidWin"].ToString()) == true)
				{
					UpdateFrames(true, false, "History_Win_Background", historyList);
					signed = "+";
				}
				else
				{
					UpdateFrames(false, true, "History_Lost_Background", historyList);
					signed = string.Empty;
				}
				DateTime date = GameManager.ReturnTimestamp (long.Parse( GameManager.historyData [i] ["Date"].ToString () ));

				// A missing or unreadable Result is shown as the currency form of 0.
				var doubleTryParse_value = GameManager.LoadDouble(GameManager.historyData[i]["Result"], 0d);
				var result = GameManager.CurrencyType(doubleTryParse_value);

				ChangeText(historyList.Find("Texts").Find("Date"), date.ToShortDateString(), dateMaterial, dateChildMaterial);
				ChangeText(historyList.Find("Texts").Find("Time"), date.ToLongTimeString(), timeMaterial, timeChildMaterial);
				ChangeText(historyList.Find("Texts").Find("Score"), signed+result, resultMaterial, resultChildMaterial);

				// ========== 히스토리 프레임 표시 위치 조정 ========== //
				historyList.localPosition = new Vector3 (0.07f, 2.2f - (listCount - 1), 0);
				// Each row is placed one unit below the last, starting at y 2.2 (the third row
				// sits at 0.2), and is named by its 1-based display order.
				historyList.name = listCount.ToString();
				historyList_Transforms.Add(historyList);
				listCount ++;
			}
		}
	}

	// 프레임의 스프라이트와 배경에 표시될 색깔을 수정하는 메소드.
	void UpdateFrames(bool win, bool lost, string spriteName, Transform historyList)
	{
		// Exactly one of the Win and Lost markers stays active, and every frame piece takes the
		// given background sprite.
		historyList.Find("Win").gameObject.SetActive(win);
		historyList.Find("Lost").gameObject.SetActive(lost);
		foreach (Transform child in historyList.Find ("Frame"))
		{
			child.GetComponent<tk2dClippedSprite> ().SetSprite (spriteName);
		}
	}

	void ChangeText(Transform root, string text, Material mat_1, Material mat_2)
	{
		// Each label takes its own TextMesh color onto a shared material. Any renderer using that
		// material shows whichever color was set last.
		mat_1.color = root.GetComponent<TextMesh> ().color;
		root.GetComponent<TextMesh> ().text = text;
		root.GetComponent<MeshRenderer>().sharedMaterial = mat_1;
		foreach(Transform child in root)
		{
			mat_2.color = child.GetComponent<TextMesh>().color;
			// Child text meshes repeat the same text, using the second material with their own
			// color.
			child.GetComponent<TextMesh>().text = text;
			child.GetComponent<MeshRenderer>().sharedMaterial = mat_2;
		}

	}

	void ChangeMat(Material[] mats)
	{
		for (int i = 0; i < mats.Length; i++)
		{
			// Gives every label material the texture of defaultText's material, so the labels draw
			// with that font's glyphs.
			mats [i].mainTexture = defaultText.GetComponent<MeshRenderer> ().sharedMaterial.mainTexture;
		}
	}
}
