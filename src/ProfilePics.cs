using UnityEngine;

public class ProfilePics  {
	
	/// <summary>
	/// An id of -1 and a null image mark an empty entry.
	/// </summary>
	public ProfilePics() 
	{ 
		id = -1;
		image = null;		
	}
	public ProfilePics(long _id, Texture2D _image) 
	{
		id = _id;
		image = _image;
	}

	public long id { get; set; }
	public Texture2D image { get; set; }
}
