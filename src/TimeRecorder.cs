/*
 * Lazily created singleton that stores a start time from Time.realtimeSinceStartup. Record
 * computes the seconds elapsed since the last Start call.
 */
using UnityEngine;

public class TimeRecorder {

	private float startAt;

	private static TimeRecorder instance;

	private TimeRecorder () {

	}

	public static TimeRecorder GetInstance() {
		if(null == instance) { instance = new TimeRecorder(); }
		return instance;
	}

	public void Start () {
		startAt = Time.realtimeSinceStartup;
	}

	public void Record (string msg) {
		
		float elapsed = Time.realtimeSinceStartup - startAt;
	}

}
