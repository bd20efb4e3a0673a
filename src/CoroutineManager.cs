/*
 * Wraps an IEnumerator in a CoroutineState whose Start hands a wrapper enumerator to Unity's
 * StartCoroutine on the singleton instance; the wrapper steps the inner enumerator once per
 * resume, passes its yielded values on, and raises Finished with false when it runs out. Pause and
 * UnPause only flip a flag the wrapper reads, so a paused task keeps its place and resumes where
 * it stopped. The manager's StartCoroutine and StopCoroutine work with the project's Coroutine
 * instead, and stopping one pauses it.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// Runs the tasks of the project's Coroutine on the GameManager object. In this file Coroutine is
/// the project's own class, not UnityEngine.Coroutine.
/// </summary>
public class CoroutineManager : SingletonManager<CoroutineManager>
{
    public class CoroutineState
    {
        private IEnumerator coroutine;
        private bool running;
        private bool paused;

        public event Coroutine.FinishedHandler Finished;

        public CoroutineState(IEnumerator c)
        {
            coroutine = c;
        }

        public bool Running
        {
            get { return running; }
        }

        public bool Paused
        {
            get { return paused; }
        }

        public void Start()
        {
            running = true;
            ((MonoBehaviour)Instance).StartCoroutine(CallWrapper());
        }

        public void Pause()
        {
            paused = true;
        }

        public void UnPause()
        {
            paused = false;
        }

        private IEnumerator CallWrapper()
        {
            while (running)
            {
                // A paused task yields null each frame without calling MoveNext, so it never ends
                // and Finished never fires until it is unpaused.
                if (paused)
                {
                    yield return null;
                }
                else if (coroutine.MoveNext())
                {
                    yield return coroutine.Current;
                }
                else
                {
                    running = false;
                }
            }
            Coroutine.FinishedHandler handler = Finished;
            if (handler != null)
            {
                handler(false);
            }
        }
    }

    public static CoroutineState CreateTask(IEnumerator coroutine)
    {
        return new CoroutineState(coroutine);
    }

    public new Coroutine StartCoroutine(IEnumerator coroutine)
    {
        return new Coroutine(coroutine);
    }

    /// <summary>
    /// Coroutine has no stop, so it is paused for good.
    /// </summary>
    public void StopCoroutine(Coroutine coroutine)
    {
        coroutine.Pause();
    }
}
