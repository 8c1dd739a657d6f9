/*
 * Command that pauses the clock and background music, then announces the change with
 * StopTimeSignal.
 */
using DordeNex.Manager;
using strange.extensions.command.impl;
using UnityEngine;

namespace DordeNex.MVCS
{
    public class StopTimeCommand:Command
    {
        [Inject]
        public StopTimeSignal StopTime { get; set; }

        public override void Execute()
        {
            // Returning when the clock is already paused keeps a repeated stop from pausing the
            // music again or dispatching StopTimeSignal twice.
            if (TimeManager.Instance.IsPaused)
            {
                return;
            }
            
            UnityEngine.Debug.Log("Stop time With Command");
            TimeManager.Instance.Pause();
            AudioManager.Instance.PauseBGM();
            StopTime.Dispatch();
        }
    }
}
