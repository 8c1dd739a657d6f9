/*
 * Shows speech text, typing each line letter by letter, holding it with a countdown ring, then
 * erasing it before the next line. Show resets state and starts the UpdateText coroutine; Update
 * stops that coroutine and starts it again as TimeManager pauses and resumes, and LateUpdate
 * animates the ring only while a line is held. When all lines finish, a hide animation plays.
 * HideGameObject runs the reward callback and then the after-talk callback before deactivating,
 * while ForceHide stops without calling either.
 */
using System.Collections;
using System.Collections.Generic;
using DordeNex.Manager;
using UnityEngine;
using UnityEngine.UI;

namespace DordeNex.MVCS
{
    public class TextDialogData
    {
        public GameObject follow;
        public bool IsAuto;
        public string[] words;
        public RewardConfig reward;
        public float OffsetY;
        public AfterTalk afterTalkHandle;
        public delegate void AfterTalk();
    }

    public class TextDialog : MonoBehaviour
    {
        public Image TimeTips;
        public Text TarText;
        string[] toWords;
        int idx;
        bool rever;
        bool showCir;
        float process = 1f;
        GetRewardHandle getRewardHandle;
        TextDialogData.AfterTalk afterTalkHandle;
        public bool IsPlaying { get; set; }
        bool IsEndTalk = true;
        bool IsPaused;

        [HideInInspector]
        public bool IsAutoTalk { get; set; }
        public delegate void GetRewardHandle();

        public void HideGameObject()
        {
            if (getRewardHandle != null)
            {
                getRewardHandle();
            }

            if (afterTalkHandle != null)
            {
                afterTalkHandle();
            }
            IsPlaying = false;
            this.gameObject.SetActive(false);
        }
        public void Show(TextDialogData data, GetRewardHandle func = null)
        {
            this.afterTalkHandle = data.afterTalkHandle;
            getRewardHandle = func;
            IsAutoTalk = data.IsAuto;
            this.gameObject.SetActive(true);
            IsPlaying = true;
            IsEndTalk = false;
            idx = 0;
            toWords = data.words;
            TarText.text = "";
            showCir = false;
            process = 0f;
            rever = false;
            TimeTips.gameObject.SetActive(showCir);
            GetComponent<Animator>().Play("TextDialog");
            this.StopCoroutine("UpdateText");
            this.StartCoroutine("UpdateText");
        }

        public void ForceHide()
        {
            if (!IsPlaying)
                return;
            this.StopCoroutine("UpdateText");
            showCir = false;
            IsEndTalk = true;
            IsPlaying = false;
            TimeTips.gameObject.SetActive(showCir);
            this.gameObject.SetActive(false);
        }

        IEnumerator UpdateText()
        {
            IsEndTalk = false;
            IsPaused = false;
            foreach (var toWord in toWords)
            {
                idx = 0;
                while (idx < toWord.Length)
                {
                    // Each character appears 0.05 seconds after the previous one, so a
                    // 10-character line takes half a second to type.
                    yield return new WaitForSeconds(0.05f);
                    TarText.text += toWord[idx++].ToString();
                }
                showCir = true;
                TimeTips.gameObject.SetActive(showCir);

                yield return new WaitForSeconds(2f);
                showCir = false;
                TimeTips.gameObject.SetActive(showCir);
                // Erasing counts idx from the line's length down to zero, trimming one character
                // every 0.02 seconds and ending on an empty text, so the next line starts from
                // blank.
                while (idx >= 0)
                {
                    TarText.text = toWord.Substring(0, idx--);
                    yield return new WaitForSeconds(0.02f);
                }
            }
            IsEndTalk = true;
            GetComponent<Animator>().Play("HideTextDialog");
        }

        void Update()
        {
            // IsPaused records that this component stopped the coroutine, so each pause and each
            // resume acts once rather than every frame.
            if (TimeManager.Instance.IsPaused && !IsPaused && !IsEndTalk)
            {
                this.StopCoroutine("UpdateText");
                IsPaused = true;
                return;
            }
            if (!TimeManager.Instance.IsPaused && IsPaused && !IsEndTalk)
            {
                IsPaused = false;
                this.StartCoroutine("UpdateText");
                return;
            }
        }

        void LateUpdate()
        {
            if (!showCir || TimeManager.Instance.IsPaused)
                return;
            // The process value swings between 0 and just above 1: at 0 the ring starts filling
            // clockwise, past 1 it drains the other way, so while showCir is on it takes roughly
            // one second in each direction.
            if (process <= 0 && !rever)
            {
                rever = true;
                TimeTips.fillClockwise = true;
            }
            else if (process > 1 && rever)
            {
                TimeTips.fillClockwise = false;
                rever = false;
            }
            process += rever ? Time.deltaTime : -Time.deltaTime;
            TimeTips.fillAmount = process;
        }
    }
}
