using UnityEngine;

/// <summary>
/// The touch states that GTouch.getState() returns.
/// </summary>
public enum eGTouchState
{
	NONE = 0,
	BEGIN = 1,
	MOVE = 2,
	END = 3,
}

/// <summary>
/// A touch area on a UI object. A touch that begins on the object or one of its children is
/// followed until it is released, even when it is dragged off the object.
/// </summary>
public class GTouch : MonoBehaviour {

	public Vector2 touchSize;
	public Vector2 touchOrigin;

	int state;
	bool isTracking;
	int stateFrame = -1;

	void Update()
	{
		updateState();
	}

	/// <summary>
	/// 0 when untouched, 1 in the frame a touch on the area begins, 2 while it is held or dragged,
	/// 3 in the frame it is released.
	/// </summary>
	public int getState()
	{
		updateState();
		return state;
	}

	/// <summary>
	/// The touch of that index in the area's local space.
	/// </summary>
	public Vector3 getPointerInLocal(int index)
	{
		Vector2 position = Input.GetTouch(index).position;
		return transform.InverseTransformPoint(new Vector3(position.x, position.y, 0f));
	}

	/// <summary>
	/// Worked out once a frame, so every reader in the same frame sees the same state.
	/// </summary>
	void updateState()
	{
		if(stateFrame == Time.frameCount) return;
		stateFrame = Time.frameCount;

		state = (int)eGTouchState.NONE;
		if(Input.touchCount == 0)
		{
			isTracking = false;
			return;
		}

		Touch touch = Input.GetTouch(0);
		if(touch.phase == TouchPhase.Began)
		{
			isTracking = isOnArea();
			if(isTracking) state = (int)eGTouchState.BEGIN;
		}
		else if(isTracking)
		{
			if(touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled)
			{
				isTracking = false;
				state = (int)eGTouchState.END;
			}
			else
			{
				state = (int)eGTouchState.MOVE;
			}
		}
	}

	bool isOnArea()
	{
		return RectTransformUtility.RectangleContainsScreenPoint(transform as RectTransform, Input.GetTouch(0).position, null);
	}
}
