/*
 * Room mediator that overrides EnterRoom with an empty body, so the base class no longer logs the
 * view name.
 */
namespace DordeNex.MVCS
{

    public class AlchemyRoomMediator  : BaseRoomMediator
    {
        protected override void EnterRoom()
        {
        }
    }
}
