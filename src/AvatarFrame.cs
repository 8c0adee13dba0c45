/// <summary>
/// One avatar frame of the save: its id ("S1".."S10", "1_1".."10_5"), whether it is owned, the
/// title level it needs and its price in diamonds.
/// </summary>
public class AvatarFrame
{
	public string id;
	public bool unlocked;
	public int level;
	public long price;
}
