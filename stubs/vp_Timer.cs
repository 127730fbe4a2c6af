// Stand-in for the vp_Timer scheduling utility: callbacks run every `delay` seconds of engine time,
// `iterations` times, driven by a behaviour of the loaded scene (so a level load ends them).
using System.Collections.Generic;
using UnityEngine;

public class vp_Timer : MonoBehaviour
{
    public delegate void Callback();

    public class Handle
    {
    }

    private class Entry
    {
        public Callback callback;
        public float interval;
        public float due;
        public int iterationsLeft;
        public bool cancelled;
    }

    private static vp_Timer host;
    private static List<Entry> timers = new List<Entry>();

    public static void In(float delay, Callback callback, int iterations = 1, Handle timerHandle = null)
    {
        if (host == null)
        {
            host = new GameObject("vp_Timer").AddComponent<vp_Timer>();
        }
        timers.Add(new Entry { callback = callback, interval = delay, due = Time.time + delay, iterationsLeft = iterations });
    }

    public static void CancelAll()
    {
        foreach (Entry entry in timers)
        {
            entry.cancelled = true;
        }
        timers.Clear();
    }

    // A callback may cancel all timers and start new ones: the new ones wait for the next frame.
    private void Update()
    {
        foreach (Entry entry in new List<Entry>(timers))
        {
            while (!entry.cancelled && entry.due <= Time.time + 0.0001f)
            {
                entry.iterationsLeft--;
                if (entry.iterationsLeft <= 0)
                {
                    entry.cancelled = true;
                    timers.Remove(entry);
                }
                entry.due += entry.interval;
                entry.callback();
            }
        }
    }

    private void OnDestroy()
    {
        CancelAll();
    }
}
