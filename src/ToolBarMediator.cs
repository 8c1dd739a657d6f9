/*
 * StrangeIoC mediator that wires the injected ToolBarView's buttons when it registers.
 */
using strange.extensions.mediation.impl;

public class ToolBarMediator : Mediator
{
    [Inject]
    public ToolBarView view { get; set; }

    public override void OnRegister()
    {
        view.RegisterButtons();
    }
}
