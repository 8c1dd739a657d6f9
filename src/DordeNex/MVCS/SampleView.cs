/*
 * View that asks for a message box by dispatching ShowMessageBoxSignal with single-button data and
 * a fixed description. The callbacks stay null and isCenter keeps its default of false.
 */
using System;
using DordeNex.Manager;
using strange.extensions.mediation.impl;
using strange.extensions.signal.impl;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using static DordeNex.MVCS.MessageBoxViewData;
using Object = UnityEngine.Object;

namespace DordeNex.MVCS
{
    public class SampleView : EventView
    {
        [Inject]
        public ShowMessageBoxSignal showMessageBox { get; set; }
        public void ShowMessageBox()
        {
            showMessageBox.Dispatch(new MessageBoxViewData() {type = MessageBoxType.SingleBtn
                , Desc = "TESTTTTTT"
            });
        }
    }
}
