using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

/// <summary>
/// One level's cost and entry condition, kept as obscured values.
/// </summary>
public class LevelInfo
{
	public LevelInfo(ObscuredInt _id, ObscuredDouble _price , ObscuredDouble _condition)
	{
		levelID = _id;
		price = _price;
		condition = _condition;
	}
	
	public ObscuredInt levelID { get; set; }
	public ObscuredDouble price { get; set; }
	public ObscuredDouble condition { get; set; }
}
