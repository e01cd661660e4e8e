/*
 * Serializable record pairing an animation name with start and end times, all set by the
 * constructor.
 */
using System;
[Serializable]
public class AnimClipInfo
{
	public float startTime;
	public float endTime;
	public string animName = string.Empty;
	
	public AnimClipInfo(string _animName, float _startTime, float _endTime)
	{
		animName = _animName;
		startTime = _startTime;
		endTime = _endTime;
	}
}
