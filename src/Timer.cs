/*
 * Stopwatch on Time.timeSinceLevelLoad, where elapsed time is now minus start minus the total
 * paused time. pause records when the pause began, and resume adds that gap to paused_seconds.
 * Toggle returns true once per timeDelay seconds of elapsed time and counts each time it fires.
 * StartTimer must run first; until then, reads return the cached seconds, which starts at -1.
 */
using UnityEngine;

public class Timer{
	
	private int toggleCounter         = 0;


	
	private double start              = -1;

	private double startTime          = -1;
	private double seconds            = -1;
	private float  timeDelay;

	private double  start_paused_seconds  = -1;
	private double paused_seconds         = -1;

	public  bool isStarted     = false;
	public  bool isPaused      = false;

	public void ResetTimer(){
		isStarted              = false;
		start_paused_seconds   = 0;
		paused_seconds         = 0;
		isPaused               = false;

		start       = Time.timeSinceLevelLoad;
		startTime   = 0;
		toggleCounter = 0;
	}

	public void ResetToggleCounter(){
		toggleCounter      = 0;
	}

	public void Stop(){
		ResetTimer();
		isPaused      = false;
		isStarted     = false;
	}
		
	public int GetToggleCount(){
		return toggleCounter;
	}
	
	public void StartTimer(){
		// already started
		if(isStarted) return;
		
		ResetTimer();
		
		startTime  = 0;
		start      = Time.timeSinceLevelLoad;

		isStarted  = true;
		isPaused   = false;
	}

	
	public void pause(){

		start_paused_seconds  = Time.timeSinceLevelLoad;
		isPaused      = true;
	}
		
	public void resume(){
		isPaused      = false;
		// Pausing at 10 and resuming at 13 adds 3 seconds.
		paused_seconds       += Time.timeSinceLevelLoad - start_paused_seconds;
	}
	
	
	public void SetTimeDuration(float  t){
		timeDelay = t;
	}
	
	public void Increment(float t){
		start += t;
		if(start > Time.timeSinceLevelLoad) ResetTimer();
	}
	
	public void Decrement(float t){
		start -= t;
		if(start < 0) ResetTimer();
	}
	
	public int GetElapsedTime(){
		if(!isPaused && isStarted){
			seconds = (Time.timeSinceLevelLoad - start - paused_seconds);
			return (int) seconds;
		}
		// While paused or not started, the value cached by the last read is returned.
		return (int) seconds;
		
	}
	public float GetElapsedSeconds(){
		
		if(!isPaused && isStarted){
			seconds = (Time.timeSinceLevelLoad - start - paused_seconds);
			return (float) seconds;
		}
		return (float) seconds;
	}
	
	public bool Toggle(){
		if(!isPaused && isStarted){
			seconds = (Time.timeSinceLevelLoad - start - paused_seconds);
			if(seconds - startTime >= timeDelay){
				// With a delay of 2, it fires once elapsed time reaches 2. startTime takes the
				// actual elapsed value, so a late frame at 2.3 moves the next firing to 4.3.
				startTime = seconds;
				toggleCounter ++;
				return true;
			}
			return false;
		}
		return false;
	}
}
