using strange.extensions.context.impl;

namespace DordeNex.MVCS
{
    /// <summary>
    /// Context view of the RoomMap scene. Its Awake creates the GameContext, which loads the save
    /// before any other Start reads it.
    /// </summary>
    public class GameRootView : ContextView
    {
        public static GameRootView Instance { get; private set; }

        private void Awake()
        {
            Instance = this;
            context = new GameContext(this);
        }

        public T GetSignal<T>()
        {
            return context.injectionBinder.GetInstance<T>();
        }

        public T GetCommandSignal<T>()
        {
            return context.injectionBinder.GetInstance<T>();
        }

        public T GetModel<T>()
        {
            return context.injectionBinder.GetInstance<T>();
        }
    }
}
