/*
 * Declares the signal types as empty subclasses of StrangeIoC signals, whose type arguments fix
 * each dispatch payload. Separate classes let type-keyed injection tell apart signals that share a
 * payload, such as GetItemCommandSignal and RefreshUISignal, which both carry an ItemType and a
 * string.
 */
using UnityEngine;
using strange.extensions.signal.impl;

namespace DordeNex.MVCS
{
    public class StartGameCommandSignal : Signal { }

    public class EndGameCommandSignal : Signal { }

    public class StopTimeCommandSignal : Signal { }

    public class StopTimeSignal : Signal { }

    public class ResumeTimeCommandSignal : Signal { }

    public class ResumeTimeSignal : Signal { }

    public class UsePotionCommandSignal : Signal<string> { }

    public class UseMagicCommandSignal : Signal<string> { }

    public class EnterRoomCommandSignal :Signal<string> { }

    public class GetItemCommandSignal :Signal<ItemType , string>{ }

    public class OpenDoorCommandSignal :Signal<string> { }
    
    public class TalkWithNPCCommandSignal :Signal<GameObject, string[]> { }

    public class ResetHorseSignal : Signal { }

    /// <summary>
    /// The int payload reaches BaseRoomMediator.UpdateMins as curMin.
    /// </summary>
    public class UpdateMinTimeSignal : Signal<int>{ };

    public class ResetRoomSignal : Signal { }

    public class RefreshHpSignal :Signal { }
    
    public class RefreshUISignal :Signal<ItemType , string>{ }

    public class TalkWithNPCSignal :Signal<TextDialogData> { }

    public class ForceHideNPCTalkSignal :Signal {}

    public class ShowMessageBoxSignal : Signal<MessageBoxViewData>{} 

    public class StartRacingSignal :Signal{ }
    
    public class EndRacingSignal :Signal{ }
}
