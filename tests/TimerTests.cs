/*
 * Checks Timer against engine time advanced by Engine.Run and Engine.Step. It covers elapsed time
 * from StartTimer, pausing, toggle ticks per duration, and shifting the start with Increment and
 * Decrement. The constructor resets the engine, so each test starts on a fresh clock.
 */
using UnityEngine;
using Xunit;

public class TimerTests {
	Timer timer = new Timer ();

	public TimerTests () {
		Engine.Reset ();
		Engine.Output = null;
	}

	[Fact]
	public void ElapsedTimeCountsFromStartAndStopsWhilePaused () {
		// Before StartTimer the result is -1. GetElapsedTime gives whole seconds, so 1.5 s reads
		// 1, while GetElapsedSeconds keeps the fraction and leaves out the 2 s spent paused.
		Assert.Equal (-1, timer.GetElapsedTime ());
		Engine.Run (1);
		timer.StartTimer ();
		Engine.Run (1.5f);
		Assert.Equal (1, timer.GetElapsedTime ());
		timer.pause ();
		Engine.Run (2);
		Assert.Equal (1.5f, timer.GetElapsedSeconds (), 2);
		timer.resume ();
		Engine.Run (1);
		Assert.Equal (2.5f, timer.GetElapsedSeconds (), 2);
		timer.Stop ();
		Assert.False (timer.isStarted);
	}

	[Fact]
	public void ToggleTicksOncePerDelay () {
		timer.SetTimeDuration (0.5f);
		timer.StartTimer ();
		int ticks = 0;
		for (int i = 0; i < 65; i++) {
			Engine.Step ();
			if (timer.Toggle ())
				ticks++;
		}
		Assert.Equal (4, ticks);
		Assert.Equal (4, timer.GetToggleCount ());
		timer.ResetToggleCounter ();
		Assert.Equal (0, timer.GetToggleCount ());
	}

	[Fact]
	public void IncrementAndDecrementMoveTheStartAndResetPastTheirBounds () {
		Engine.Run (3);
		timer.StartTimer ();
		Engine.Run (2);
		// Two seconds have run. Increment(1) takes elapsed to 1 and Decrement(2) takes it to 3.
		// Moving past either bound stops the timer.
		timer.Increment (1);
		Assert.Equal (1f, timer.GetElapsedSeconds (), 2);
		timer.Decrement (2);
		Assert.Equal (3f, timer.GetElapsedSeconds (), 2);
		timer.Increment (10);
		Assert.False (timer.isStarted);
		timer.StartTimer ();
		timer.Decrement (10);
		Assert.False (timer.isStarted);
	}
}
