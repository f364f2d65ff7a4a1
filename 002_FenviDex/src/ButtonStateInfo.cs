/*
 * Holds a button state plus the real time it last changed; assigning state restarts the clock, and
 * setting elpased backdates it.
 */
using UnityEngine;

public class ButtonStateInfo
{
	private UnitBattle.ButtonState _state = UnitBattle.ButtonState.None;
	public UnitBattle.ButtonState state { 
		get{ return _state; }
		set{
			_state = value;
			m_timeStateChange = Time.realtimeSinceStartup;
		}
	}
	private float m_timeStateChange = 0.0f;
	public float elpased {
		get { return Time.realtimeSinceStartup - m_timeStateChange; }
		set { m_timeStateChange = Time.realtimeSinceStartup - value; }
	}
}
