using UnityEngine;

/// <summary>
/// A span of whole seconds. It is a value type, so copying one and changing the copy leaves the
/// original alone, and an unset field is zero seconds.
/// </summary>
[System.Serializable]
public struct TimeData
{
	public int _totalSeconds;

	public int totalSeconds { get { return _totalSeconds; } set { _totalSeconds = value; } }

	// 37400 seconds are 10 hours, 23 minutes and 20 seconds.
	public int hours { get { return _totalSeconds / 3600; } }
	public int minutes { get { return _totalSeconds % 3600 / 60; } }
	public int seconds { get { return _totalSeconds % 60; } }

	public TimeData(int totalSeconds)
	{
		_totalSeconds = totalSeconds;
	}

	public static implicit operator TimeData(int totalSeconds) { return new TimeData(totalSeconds); }

	public static TimeData operator +(TimeData a, TimeData b) { return new TimeData(a._totalSeconds + b._totalSeconds); }
	public static TimeData operator -(TimeData a, TimeData b) { return new TimeData(a._totalSeconds - b._totalSeconds); }
	public static TimeData operator *(TimeData a, int num) { return new TimeData(a._totalSeconds * num); }
	// How many whole b fit in a: 200 seconds over 90 gives 2.
	public static int operator /(TimeData a, TimeData b) { return a._totalSeconds / b._totalSeconds; }
	public static TimeData operator ++(TimeData a) { return new TimeData(a._totalSeconds + 1); }
	public static TimeData operator --(TimeData a) { return new TimeData(a._totalSeconds - 1); }

	public static bool operator <(TimeData a, TimeData b) { return a._totalSeconds < b._totalSeconds; }
	public static bool operator >(TimeData a, TimeData b) { return a._totalSeconds > b._totalSeconds; }
	public static bool operator <=(TimeData a, TimeData b) { return a._totalSeconds <= b._totalSeconds; }
	public static bool operator >=(TimeData a, TimeData b) { return a._totalSeconds >= b._totalSeconds; }
}
