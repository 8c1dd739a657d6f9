/*
 * Shows a modal message box that fades in, blocks WindowsManager control input while open, and
 * fades out after a button press. Init fills the text, alignment and cancel button from the data,
 * then starts the fade-in. Confirm and cancel clicks are ignored until the fade-in ends and after
 * the first click, so each showing fires at most one callback. A click plays a sound, re-enables
 * control, runs the matching callback and fades out, deactivating the object at the end.
 */
using System.Collections;
using DordeNex.Constant;
using DordeNex.Manager;
using strange.extensions.mediation.impl;
using UnityEngine;
using UnityEngine.UI;

namespace DordeNex.MVCS
{
    public class MessageBoxView : EventView
    {
        public Text TextDesc;
        public GameObject BtnCancel;
        MessageBoxViewData viewData;

        bool IsOpening;
        bool IsHiding;

        public void Init(MessageBoxViewData data)
        {
            this.gameObject.SetActive(true);
            IsHiding = false;
            IsOpening = true;
            this.viewData = data;
            TextDesc.text = data.Desc;
            this.TextDesc.alignment = data.isCenter ? TextAnchor.MiddleCenter : TextAnchor.UpperLeft;
            BtnCancel.SetActive(data.type == MessageBoxType.DoubleBtn);
            WindowsManager.WM.ctrlAllow = false;
            // Stopping both fades first lets a call during a running fade start over from
            // transparent.
            this.StopCoroutine("ShowMessageBox");
            this.StopCoroutine("HideMessageBox");
            this.StartCoroutine("ShowMessageBox");
        }

        IEnumerator ShowMessageBox()
        {
            var group = this.GetComponent<CanvasGroup>();
            group.alpha = 0f;
            while (group.alpha < 1f)
            {
                // At 0.05 per frame the fade takes about twenty frames, so its duration depends on
                // the frame rate.
                group.alpha += 0.05f;
                yield return null;
            }
            group.alpha = 1f;
            IsOpening = false;
        }

        public void OnClickConfirm()
        {
            if (IsOpening || IsHiding)
                return;
            AudioManager.Instance.PlayEffect("UI点击");
            IsHiding = true;
            WindowsManager.WM.ctrlAllow = true;
            if (viewData.OnConfirm != null)
            {
                viewData.OnConfirm();
            }
            this.StartCoroutine("HideMessageBox");
        }

        public void OnClickCancel()
        {
            if (IsOpening || IsHiding)
                return;
            AudioManager.Instance.PlayEffect("UI点击");
            IsHiding = true;
            WindowsManager.WM.ctrlAllow = true;
            if (viewData.OnCancel != null)
            {
                viewData.OnCancel();
            }
            this.StartCoroutine("HideMessageBox");
        }

        public IEnumerator HideMessageBox()
        {
            var group = this.GetComponent<CanvasGroup>();
            group.alpha = 1f;
            while (group.alpha > 0f)
            {
                group.alpha -= 0.05f;
                yield return null;
            }
            group.alpha = 0f;
            this.gameObject.SetActive(false);
        }
    }
}
