/// <summary>
/// State that calls Active on its point when entered, putting the point's children on standby and
/// its siblings to sleep; Exit and Update do nothing.
/// </summary>
public class MP_Active : MP_FSMBase
{
    public MP_Active(MagicPoint point) : base(point)
    {
    }

    public override void Enter()
    {
        point.Active();
    }

    public override void Exit()
    {
    }

    public override void Update()
    {
    }
}
