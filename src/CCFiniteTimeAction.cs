using UnityEngine;

/** 
@brief Base class actions that do have a finite time duration.
Possible actions:
- An action with a duration of 0 seconds
- An action with a duration of 35.5 seconds

Infitite time actions are valid
*/
public class CCFiniteTimeAction :CCAction
{
	//! duration in seconds
	protected float m_fDuration;
	
	//! duration in seconds
    public float duration
    {
        // The value is stored as given, with no check for zero or negative durations.
        get { return m_fDuration; }
        set { m_fDuration = value; }
    }
}
