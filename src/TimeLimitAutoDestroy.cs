/*
 * Destroys its own GameObject once more than dieInSec seconds of game time have passed since
 * Start.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class TimeLimitAutoDestroy : MonoBehaviour 
{
	float startTime;
	public float dieInSec = 10f;


	void Start () 
	{
		startTime = Time.time;
	}
	

	void Update () 
	{
		
		if(Time.time - startTime > dieInSec)
		{
			Destroy(gameObject);
		}
	}
}
