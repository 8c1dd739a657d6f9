/*
 * A room whose game reset also initialises its pot's window, when that reference is set.
 */
using DordeNex.Data;
using DordeNex.Manager;
using DordeNex.MVCS;
using UnityEngine;
using UnityEngine.Events;

public class AlchemyRoom : RoomBase
{
    public PotInteract pot;
    public override void GameInit()
    {
        base.GameInit();
        pot.window?.Init();
    }
}
