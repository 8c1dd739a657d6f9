/*
 * Room view subclass that adds nothing to BaseRoomView.
 */
using DordeNex.Manager;
using UnityEngine;
using UnityEngine.SceneManagement;
using strange.extensions.mediation.impl;

namespace DordeNex.MVCS
{
    public class StartRoomView:BaseRoomView
    {
    }
}
