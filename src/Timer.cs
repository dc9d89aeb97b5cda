/*
 * Measures level time from Time.timeSinceLevelLoad, subtracting time spent paused, and caches the
 * last reading so it can still be read while paused or stopped; Toggle adds a repeating interval
 * check.
 */
using UnityEngine;

public class Timer : MonoBehaviour
{
	/// <summary>
	/// These start at -1, so an elapsed read before the first StartTimer returns -1.
	/// </summary>
	private double start = -1;
	private double startTime = -1;
	private double seconds = -1;

	private double start_paused_seconds = -1;
	private double paused_seconds = -1;
	public bool isStarted = false;
	public bool isPaused = false;
	private float timeDelay;

	public void reset()
	{
		isStarted = false;
		start_paused_seconds = 0;
		paused_seconds = 0;
		isPaused = false;

		start = Time.timeSinceLevelLoad;
		startTime = 0;
	}

	public void Stop()
	{
		reset();
		isPaused = false;
		isStarted = false;
	}

	public void StartTimer()
	{
		if(isStarted == true)
			return;

		reset();
		startTime = 0;
		start = Time.timeSinceLevelLoad;
		isStarted = true;
		isPaused = false;
	}

	public void pause()
	{
		start_paused_seconds = Time.timeSinceLevelLoad;
		isPaused = true;
	}

	public void resume()
	{
		isPaused = false;
		// Adds the whole pause span, e.g. paused at 10 s and resumed at 13 s adds 3 s.
		paused_seconds += Time.timeSinceLevelLoad - start_paused_seconds;
	}

	public void SetTimeDuration(float t)
	{
		timeDelay = t;
	}

	public void Increment(float t)
	{
		// Moving start later shortens the elapsed time; once start passes the current time the
		// timer resets.
		start = start + t;
		if (start > Time.timeSinceLevelLoad)
		{
			reset();
		}
	}

	public void Decrement(float t)
	{
		start = start - t;
		if (start < 0)
		{
			reset();
		}
	}

	public int GetElapsedTime()
	{	
		if(isPaused == false && isStarted == true)
		{
			seconds = Time.timeSinceLevelLoad - start - paused_seconds;
			return (int)seconds;
		}
		return (int)seconds;
	}
    
	public float GetElapsedSeconds()
	{
		if(isPaused == false && isStarted == true)
		{
			seconds = Time.timeSinceLevelLoad - start - paused_seconds;
			return (float)seconds;
		}	
		return (float)seconds;
	}

	public bool Toggle()
	{
		
		if(isPaused == false && isStarted == true)
		{
			seconds = Time.timeSinceLevelLoad - start - paused_seconds;
			// Fires once per timeDelay: with a delay of 2 it is true at 2.1 s, then not again
			// until 4.1 s.
			if(seconds - startTime >= timeDelay)
			{
				startTime = seconds;
				return true;
			}
			return false;
		}
		return false;
	}



}
