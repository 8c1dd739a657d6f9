/*
 * Mediator for SampleView that injects the potion, HP, item and UI-refresh signals. OnRegister and
 * Start have empty bodies, so it adds no listeners and dispatches nothing.
 */
using DordeNex.Manager;
using strange.extensions.mediation.impl;
using UnityEngine;

namespace DordeNex.MVCS
{
    public class SampleMediator : EventMediator
    {
        [Inject]
        public SampleView View { get; set; }
        [Inject]
        public UsePotionCommandSignal UsePotion { get; set; }
        [Inject]
        public RefreshHpSignal RefreshHp { get; set; }
        [Inject]
        public GetItemCommandSignal GetItem { get; set; }
        [Inject]
        public RefreshUISignal RefreshUI { get; set; }

        public override void OnRegister()
        {
        }

        private void Start()
        {
        }
    }
}
