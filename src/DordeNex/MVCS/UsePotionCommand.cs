/*
 * Potion command that logs the injected id and dispatches RefreshHpSignal; it does not touch save
 * data.
 */
using DordeNex.Manager;
using strange.extensions.command.impl;
using UnityEngine;

namespace DordeNex.MVCS
{
    public class UsePotionCommand:Command
    {
        [Inject]
        public RefreshHpSignal RefreshHpSignal { get; set; }
        [Inject]
        public string ItemId { get; set; }
        public override void Execute()
        {
            Debug.Log("Execute Potion " + ItemId);
            RefreshHpSignal.Dispatch();
        }
    }
}
