/*
 * Sets up the game's StrangeIoC MVCS context. mapBindings registers the shared model and the plain
 * signals in the injection binder, ties each command signal to the command class that handles it,
 * and pairs each view type with its mediator. Launch then dispatches the start-game command
 * signal, so these bindings must already be in place when it runs. Every injection binding here is
 * a singleton, so views, mediators and commands all get the same model and signal objects.
 */
using strange.extensions.context.impl;
using UnityEngine;

namespace DordeNex.MVCS
{
    public class GameContext : MVCSContext
    {
        public GameContext(MonoBehaviour view) : base(view)
        {
        }

        protected override void mapBindings()
        {
            // Binding the interface to one singleton means every class that injects IGameModel
            // shares a single GameModel, where a plain binding would hand each injection a fresh
            // instance.
            injectionBinder.Bind<IGameModel>().To<GameModel>().ToSingleton();

            // Signals that no command takes
            injectionBinder.Bind<StopTimeSignal>().ToSingleton();
            injectionBinder.Bind<ResumeTimeSignal>().ToSingleton();
            injectionBinder.Bind<ResetHorseSignal>().ToSingleton();
            injectionBinder.Bind<UpdateMinTimeSignal>().ToSingleton();
            injectionBinder.Bind<ResetRoomSignal>().ToSingleton();
            injectionBinder.Bind<RefreshHpSignal>().ToSingleton();
            injectionBinder.Bind<RefreshUISignal>().ToSingleton();
            injectionBinder.Bind<TalkWithNPCSignal>().ToSingleton();
            injectionBinder.Bind<ForceHideNPCTalkSignal>().ToSingleton();
            injectionBinder.Bind<ShowMessageBoxSignal>().ToSingleton();
            injectionBinder.Bind<StartRacingSignal>().ToSingleton();
            injectionBinder.Bind<EndRacingSignal>().ToSingleton();

            commandBinder.Bind<StartGameCommandSignal>().To<StartGameCommand>();
            commandBinder.Bind<EndGameCommandSignal>().To<EndGameCommand>();
            commandBinder.Bind<StopTimeCommandSignal>().To<StopTimeCommand>();
            commandBinder.Bind<ResumeTimeCommandSignal>().To<ResumeTimeCommand>();
            commandBinder.Bind<UsePotionCommandSignal>().To<UsePotionCommand>();
            commandBinder.Bind<GetItemCommandSignal>().To<GetItemCommand>();
            commandBinder.Bind<OpenDoorCommandSignal>().To<OpenDoorCommand>();
            commandBinder.Bind<TalkWithNPCCommandSignal>().To<TalkWithNPCCommand>();

            // Each pair makes Strange attach the given mediator to a view of exactly that type
            // when the view registers with this context, so a view type left out here gets no
            // mediator.
            mediationBinder.Bind<UIManagerView>().To<UIManagerMediator>();
            mediationBinder.Bind<MessageBoxView>().To<MessageBoxMediator>();
            mediationBinder.Bind<SampleView>().To<SampleMediator>();
            mediationBinder.Bind<UIView>().To<UIMediator>();
            mediationBinder.Bind<ToolBarView>().To<ToolBarMediator>();
            mediationBinder.Bind<InteractBase>().To<InteractBaseMediator>();
            mediationBinder.Bind<StartRoomView>().To<StartRoomMediator>();
            mediationBinder.Bind<AlchemyRoomView>().To<AlchemyRoomMediator>();
            mediationBinder.Bind<BaseRoomView>().To<BaseRoomMediator>();
        }

        /// <summary>
        /// Loads the save first, so every Start can read it.
        /// </summary>
        public override void Launch()
        {
            // Dispatching runs StartGameCommand through the binding made in mapBindings, which
            // therefore has to run before Launch.
            injectionBinder.GetInstance<StartGameCommandSignal>().Dispatch();
        }
    }
}
