/*
 * Door command that only logs the injected target room and plays the Door1 sound effect through
 * AudioManager.
 */
using DordeNex.Manager;
using strange.extensions.command.impl;
using UnityEngine;

namespace DordeNex.MVCS
{
    public class OpenDoorCommand:Command
    {
        [Inject]
        public string ToRoom { get; set; }
        public override void Execute()
        {
            Debug.Log( "Open Door To "+ToRoom);
            Singleton<AudioManager>.Instance.PlayEffect("Door1");
        }
    }
}
