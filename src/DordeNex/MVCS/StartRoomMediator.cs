/*
 * Room mediator that inherits all base room behaviour; its Start and Update bodies are empty.
 */
using DordeNex.Manager;
using UnityEngine;
namespace DordeNex.MVCS
{
    public class StartRoomMediator:BaseRoomMediator
    {
        void Start()
        {
        
        }

        void Update()
        {
        
        }
    }
}
