/// <summary>
/// Sleep state with no behaviour; a sleeping point ignores pointer entry because MagicPoint acts
/// only in StandBy.
/// </summary>
public class MP_Sleep : MP_FSMBase
{
    public MP_Sleep(MagicPoint point) : base(point)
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
