/*
 * Listens for dialog, force-hide and message box signals and drives the views held by
 * UIManagerView. ShowTextDialog decides whether a new dialog may replace the current one, points
 * the Follow component at the speaker and passes a reward callback only when the reward has a
 * non-empty id. GetTalkReward dispatches the stored reward through the item signal.
 */
using System.Collections.Generic;
using UnityEngine;
using strange.extensions.mediation.impl;
using DordeNex.Constant;

namespace DordeNex.MVCS
{
    public class UIManagerMediator : EventMediator
    {
        readonly Dictionary<UIName, object> uiData = new Dictionary<UIName, object>();
        readonly Stack<GameObject> uiStack = new Stack<GameObject>();
        [Inject] public UIManagerView view { get; set; }
        [Inject] public TalkWithNPCSignal TalkToNPC { get; set; }
        [Inject] public GetItemCommandSignal GetItem { get; set; }
        [Inject] public ShowMessageBoxSignal ShowMessageBox { get; set; }
        [Inject] public ForceHideNPCTalkSignal ForceHideTalk { get; set; }

        RewardConfig talkReward;
        public override void OnRegister()
        {
            TalkToNPC.AddListener(ShowTextDialog);
            ForceHideTalk.AddListener(ForceHideTextDialog);
            ShowMessageBox.AddListener(ShowMsgBox);
        }

        void ShowUI(UIName name, object data)
        {
            if (uiData.ContainsKey(name))
            {
                uiData[name] = data;
            }
            else
            {
                uiData.Add(name, data);
            }
        }

        void HideUI()
        {

        }

        void ShowTextDialog(TextDialogData data)
        {
            var textDialog = view.TextDialog.GetComponent<TextDialog>();
            var follow = view.TextDialog.GetComponent<Follow>();
            // A manual request ends any automatic dialog still playing.
            if (textDialog.IsAutoTalk && !data.IsAuto)
            {
                textDialog.ForceHide();
            }
            // While a dialog still plays, automatic requests are dropped and so is a request from
            // the same speaker; a manual request for a different speaker replaces it.
            if (textDialog.IsPlaying)
            {
                if (data.IsAuto)
                    return;
                if (follow.Target == data.follow)
                    return;
            }

            Debug.Log(data.follow.name + " Say: " + string.Join(",", data.words));
            follow.Init(data.follow, data.OffsetY);
            talkReward = data.reward;
            textDialog.Show(data, data.reward == null || string.IsNullOrEmpty(data.reward.RewardId) ? null : GetTalkReward);
        }

        void ForceHideTextDialog()
        {
            var textDialog = view.TextDialog.GetComponent<TextDialog>();
            textDialog.ForceHide();
        }

        void GetTalkReward()
        {
            if (talkReward == null)
                return;
            // Clearing talkReward before dispatching means a second call for the same dialog gives
            // nothing.
            var reward = talkReward;
            talkReward = null;
            GetItem.Dispatch(reward.Type, reward.RewardId);
        }

        void ShowMsgBox(MessageBoxViewData data)
        {
            view.MsgBox.Init(data);
        }
    }
}

namespace DordeNex.Constant
{
    public enum UIName
    {
    }
}
