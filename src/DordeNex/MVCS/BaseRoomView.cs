/*
 * Room view base class that exposes a Door object to every subclass.
 */
using strange.extensions.mediation.impl;
using UnityEngine;

namespace DordeNex.MVCS
{
    public class BaseRoomView : EventView
    {
        public GameObject Door;
    }
}
