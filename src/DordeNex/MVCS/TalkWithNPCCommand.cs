/*
 * Command that receives a target GameObject and a string array by injection, matching
 * TalkWithNPCCommandSignal's payload; its Execute body is empty.
 */
using UnityEngine;
using DordeNex.Manager;
using strange.extensions.command.impl;
using UnityEngine.SceneManagement;

namespace DordeNex.MVCS
{
    public class TalkWithNPCCommand:Command
    {
        [Inject]
        public GameObject Target { get; set; }
        [Inject]
        public string[] TalkGroup { get; set; }
        public override void Execute()
        {
            
        }
    }
}
