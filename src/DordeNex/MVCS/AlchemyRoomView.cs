/*
 * Room view that adds a Stove object reference to the inherited Door field.
 */
using UnityEngine;

namespace DordeNex.MVCS
{
    public class AlchemyRoomView : BaseRoomView
    {
        public GameObject Stove;
    }
}
