/// <summary>
/// StandBy state with no behaviour of its own; MagicPoint lets only points in this state become
/// Active.
/// </summary>
public class MP_StandBy : MP_FSMBase
{
    public MP_StandBy(MagicPoint point) : base(point)
    {
    }

    public override void Enter()
    {
    }

    public override void Exit()
    {
    }

    public override void Update()
    {
    }
}
