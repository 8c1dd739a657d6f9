/*
 * Model whose Init creates PlayerVO only when it is missing and then always initializes it, so
 * repeated calls reuse one object.
 */
using DordeNex.Data;

namespace DordeNex.MVCS
{
    public class GameModel : IGameModel
    {
        public PlayerVO playerVO { get; set; }

        public void Init()
        {
            if (playerVO == null)
            {
                playerVO = new PlayerVO();
            }
            playerVO.Init();
        }
    }
}
