/*
 * Base mediator for room views. While registered it listens to the reset and minute signals, and
 * it calls EnterRoom whenever the view is enabled. Subclasses override the three virtual hooks;
 * the base EnterRoom only logs the view's GameObject name, and the other two do nothing.
 */
using strange.extensions.mediation.impl;
using UnityEngine;

namespace DordeNex.MVCS
{
    /// <summary>
    ///     here is prefab to inherit
    /// </summary>
    public class BaseRoomMediator : EventMediator
    {
        [Inject]
        public BaseRoomView view { get; set; }
        [Inject]
        public ResetRoomSignal resetRoomSignal { get; set; }
        [Inject]
        public UpdateMinTimeSignal updateMinTimeSignal { get; set; }
        
        public override void OnRegister()
        {
            resetRoomSignal.AddListener(ResetRoom);
            updateMinTimeSignal.AddListener(UpdateMins);
        }

        /// <summary>
        /// Removing the same listeners here keeps the signals from calling back into a mediator
        /// whose view is gone.
        /// </summary>
        public override void OnRemove()
        {
            resetRoomSignal.RemoveListener(ResetRoom);
            updateMinTimeSignal.RemoveListener(UpdateMins);
        }

        public override void OnEnabled()
        {
            base.OnEnabled();
            EnterRoom();
        }

        protected virtual void EnterRoom()
        {
            Debug.Log(view.gameObject.name);
        }

        protected virtual void ResetRoom()
        {
            
        }

        protected virtual void UpdateMins(int curMin)
        {
            
        }
    }
}
