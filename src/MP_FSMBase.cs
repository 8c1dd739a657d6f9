/// <summary>
/// Base for MagicPoint states: each holds the point it belongs to, and MagicPoint.ChangeState calls
/// Exit on the old state before Enter on the new one.
/// </summary>
public abstract class MP_FSMBase
{
    protected MagicPoint point;

    public MP_FSMBase(MagicPoint point)
    {
        this.point = point;
    }
    public abstract void Enter();
    public abstract void Update();
    public abstract void Exit();
}
