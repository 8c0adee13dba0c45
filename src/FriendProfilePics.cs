using UnityEngine;

/// <summary>
/// A friend's avatar, keyed by the friend's name (ProfilePics is the leaderboard's twin keyed by
/// uid).
/// </summary>
public class FriendProfilePics  {
	
	public FriendProfilePics(string _id, Texture2D _image) 
	{
		id = _id;
		image = _image;
	}

	public string id { get; set; }
	public Texture2D image { get; set; }
}
