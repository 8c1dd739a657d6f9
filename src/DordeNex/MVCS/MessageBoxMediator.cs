/*
 * Mediator bound to MessageBoxView by injection; it adds no behaviour of its own.
 */
using DordeNex.Manager;
using strange.extensions.mediation.impl;
using UnityEngine;
using UnityEngine.UI;

namespace DordeNex.MVCS
{
    public class MessageBoxMediator : EventMediator
    {
        [Inject]
        public MessageBoxView view { get; set; }
    }
}
