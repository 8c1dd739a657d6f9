/*
 * Command that ends the game by stopping TimeManager's clock and marking it ended.
 */
using DordeNex.Manager;
using strange.extensions.command.impl;
using UnityEngine;

namespace DordeNex.MVCS
{
    public class EndGameCommand:Command
    {
        public override void Execute()
        {
            TimeManager.Instance.EndGame();
        }
    }
}
