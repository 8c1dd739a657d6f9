/*
 * Contract for the game model: a PlayerVO holder plus an Init step.
 */
using DordeNex.Data;
using strange.extensions.mediation.api;

namespace DordeNex.MVCS
{
    public interface IGameModel : IContextable
    {
        PlayerVO playerVO { get; set; }
        void Init();
    }
}
