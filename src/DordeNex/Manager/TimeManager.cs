/*
 * Game clock that counts unpaused seconds in a coroutine and dispatches UpdateMinSignal whenever a
 * new whole minute begins. StartGame resets the count and starts the loop. Pause and Resume only
 * flip a flag that the loop checks, and EndGame stops the loop.
 */
using System.Collections;
using strange.extensions.signal.impl;
using UnityEngine;

namespace DordeNex.Manager
{
    public class TimeManager : Singleton<TimeManager>
    {
        private int Sec { get; set; }
        private int MinsTimer { get; set; }
        public bool IsPaused { get; private set; }
        public bool IsEnded { get; private set; }
        private Coroutine timeCor;
        public Signal<int> UpdateMinSignal = new Signal<int>();
        
        public void Pause()
        {
            IsPaused = true;
        }

        public void Resume()
        {
            IsPaused = false;
        }
        
        public void StartGame()
        {
            IsPaused = false;
            IsEnded = false;
            // Starting at -1 makes the first counted second dispatch minute 0. For example, Sec 1
            // gives 0, which is greater than -1, and Sec 60 later dispatches 1.
            MinsTimer = -1;
            Sec = 0;
            if (timeCor != null)
            {
                // Stopping any earlier loop keeps two coroutines from each adding a second per
                // tick.
                StopCoroutine(timeCor);
            }

            timeCor = StartCoroutine(Loop());
        }

        public void EndGame()
        {
            IsEnded = true;
            IsPaused = true;
            MinsTimer = 999;
            if (timeCor != null)
            {
                StopCoroutine(timeCor);
            }
        }

        public int NowSec()
        {
            return Sec;
        }

        /// <summary>
        /// Derived from Sec rather than MinsTimer, so EndGame's 999 does not show up here.
        /// </summary>
        public int NowMin()
        {
            return Sec / 60;
        }

        private IEnumerator Loop()
        {
            while (true)
            {
                // WaitForSeconds uses scaled time, so Time.timeScale changes how fast Sec grows;
                // paused ticks still wait but add nothing.
                yield return new WaitForSeconds(1f);
                if (!IsPaused)
                {
                    Sec += 1;
                    if (MinsTimer < Sec / 60)
                    {
                        MinsTimer = Sec / 60;
                        UpdateMinSignal.Dispatch(MinsTimer);
                    }
                }
            }
        }
    }
}
