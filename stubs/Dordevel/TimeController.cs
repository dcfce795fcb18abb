// Stand-in for Dordevel's time management (Dordevel.Time_Management.Core): a clock that is the machine's
// time at first use plus the simulated time since, synchronized from the start; the saved timer types.
using System;
using UnityEngine;

namespace Dordevel.Time_Management.Core
{
    public class TimeController
    {
        private static TimeController instance;

        /// <summary>
        /// Unix seconds at Time.time = 0.
        /// </summary>
        private double origin = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds() / 1000.0 - Time.time;

        private float lastTime = Time.time;

        public static TimeController Instance => instance ??= new TimeController();

        /// <summary>
        /// The synchronized time now, in Unix seconds.
        /// </summary>
        public double GetCurrentTime()
        {
            // The simulated clock starts again at 0 when the host resets its world; this one goes on.
            if (Time.time < lastTime) origin += lastTime;
            lastTime = Time.time;
            return origin + lastTime;
        }

        /// <summary>
        /// Moves the clock so that now is the given time.
        /// </summary>
        public void HardSetSyncTime(double time)
        {
            lastTime = Time.time;
            origin = time - lastTime;
        }

        /// <summary>
        /// The time counts as synchronized from the start, so the handler runs at once.
        /// </summary>
        public static void AddHandlerOnSynchronizedTime(Action handler)
        {
            handler();
        }
    }

    public static class TimeSynchronizer
    {
        public static bool IsTimeSyncronized => true;
    }

    public enum TypeTimer
    {
        None
    }

    /// <summary>
    /// A saved timer; it is known by its type.
    /// </summary>
    public class TimerObject
    {
        public TypeTimer TypeTimer;
    }

    public struct TimeLeft
    {
        public int Hours;
        public int Minutes;
        public int Seconds;
    }
}
