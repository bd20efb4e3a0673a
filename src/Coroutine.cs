/*
 * Wraps a task created by CoroutineManager so callers can start, pause and resume it and learn
 * when it ends. The constructor subscribes to the task's Finished event before optionally starting
 * it, and TaskFinished forwards the manual flag to this object's subscribers.
 */
using System.Collections;

/// <summary>
/// Coroutine
/// </summary>
public class Coroutine
{
	public delegate void FinishedHandler(bool manual);

	private CoroutineManager.CoroutineState task;

	//--------外部接口------------------
	public Coroutine(IEnumerator c, bool autoStart = true)
	{


		task = CoroutineManager.CreateTask(c);
		task.Finished += TaskFinished;
		if (autoStart)
		{
			Start();
		}
	}

	public bool Running
	{
		get
		{
			return task.Running;
		}
	}

	public bool Paused
	{
		get
		{
			return task.Paused;
		}
	}

	public event FinishedHandler Finished;

	public void Start()
	{
		task.Start();
	}

	public void Pause()
	{
		task.Pause();
	}

	public void UnPause()
	{
		task.UnPause();
	}
	//--------外部接口end------------------

	private void TaskFinished(bool manual)
	{
		// A local copy keeps a handler removed after the null check from being invoked as null.
		FinishedHandler handler = Finished;
		if (handler != null)
		{
			handler(manual);
		}
	}
}
