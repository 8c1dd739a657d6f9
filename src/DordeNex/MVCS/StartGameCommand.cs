/*
 * Start command that loads save data through DataManager.Load, which writes a fresh save when no
 * file exists.
 */
using DordeNex.Manager;
using strange.extensions.command.impl;
using strange.extensions.mediation.api;
using UnityEngine;

namespace DordeNex.MVCS
{
    public class StartGameCommand : Command
    {
        [Inject]
        public IGameModel GameModel { get; set; }

        public override void Execute()
        {
            DataManager.Instance.Load();
        }
    }
}
