/*
 * Command that resumes the paused clock and background music, then announces the change with
 * ResumeTimeSignal.
 */
using DordeNex.Manager;
using strange.extensions.command.impl;

namespace DordeNex.MVCS
{
    public class ResumeTimeCommand:Command
    {
        [Inject]
        public ResumeTimeSignal ResumeTime { get; set; }

        public override void Execute()
        {
            // Returning when the clock is not paused keeps a repeated resume from dispatching
            // ResumeTimeSignal twice.
            if (!TimeManager.Instance.IsPaused)
            {
                return;
            }
            
            UnityEngine.Debug.Log("Resume time With Command");
            TimeManager.Instance.Resume();
            AudioManager.Instance.ResumeBGM();
            ResumeTime.Dispatch();
        }
    }
}
