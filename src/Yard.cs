/*
 * Ties several run states to the timer's minute. Up to minute 4, each minute update and each entry
 * opens one more spore. From minute 4 on, while the player is here, a poison mask fades in to half
 * alpha. The room counts poison signals, and EnterTheCore wins the game once two have been drunk.
 * On entry it may reset the strange room's door, and it starts and stops a looping ambient effect.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DragonBones;
using DordeNex.Data;
using DordeNex.Manager;
using DordeNex.MVCS;
using UnityEngine;
using UnityEngine.UI;

public class Yard : RoomBase
{
    public Image poisonMask;
    public StrangeRoom strangeRoom;
    public StarInteract star;

    [HideInInspector]
    public AnimationQueue heartQueue;

    public UnityArmatureComponent heart;
    public UnityArmatureComponent[] spore;
    private AnimationQueue[] animationQueues;

    /// <summary>
    /// One flag per spore, true once that spore has been opened.
    /// </summary>
    private bool[] openArray;

    /// <summary>
    /// Number of poison signals since the last GameInit.
    /// </summary>
    private int poisonNum;

    /// <summary>
    /// Only its alpha is ever set, so r, g and b keep their default 0 and the mask is drawn black.
    /// </summary>
    Color ToClr;
    void CheckTree(int NowMin)
    {
        // Minutes 0 to 4 each grow a spore; later minutes do nothing.
        if (NowMin <= 4)
            GrowSpore();
    }

    private void Awake()
    {
        // Subscribed in Awake, so spores grow on minute updates even while the player is in
        // another room.
        Singleton<TimeManager>.Instance.UpdateMinSignal.AddListener(CheckTree);
    }

    protected override void Start()
    {
        base.Start();
        SignalPoster.SP.AddListener("poison", UsePoison);
    }

    public override void GameInit()
    {
        base.GameInit();
        poisonNum = 0;
        poisonMask.enabled = false;
        // Queues and open flags are rebuilt for the current spore array, so a reset closes every
        // spore.
        animationQueues = new AnimationQueue[spore.Length];
        for (int i = 0; i < spore.Length; i++)
        {
            spore[i].animation.Play("A", -1);
        }

        for (int i = 0; i < animationQueues.Length; i++)
        {
            animationQueues[i] = new AnimationQueue(spore[i]);
        }

        openArray = new bool[spore.Length];
        for (int i = 0; i < openArray.Length; i++)
        {
            openArray[i] = false;
        }

        star.magicOK = false;

        heartQueue = new AnimationQueue(heart);
        heart.animation.Play("A", -1);
    }

    /// <summary>
    /// Grows one closed spore drawn at random; once all are open it does nothing.
    /// </summary>
    public void GrowSpore()
    {
        // The early return also covers an empty spore array, since TrueForAll is true with no
        // elements, and it keeps the retry loop below from running forever.
        if (Array.TrueForAll(openArray, open => open)) return;
        int idx;
        do
        {
            idx = UnityEngine.Random.Range(0, spore.Length);
        } while (openArray[idx]);
        openArray[idx] = true;
        animationQueues[idx].Play(new string[] { "AB", "B" });
    }

    public override void ChangeRoom()
    {
        base.ChangeRoom();
    }

    void CheckPoisonMask(int NowMin)
    {
        // The enabled flag marks that the fade has started, so it starts once per visit.
        if (!poisonMask.enabled && NowMin >= 4)
        {
            poisonMask.enabled = true;
            StartCoroutine(FadeMask(0.5f));
        }
    }

    IEnumerator FadeMask(float toAlpha)
    {
        // Moves a twentieth of the gap per frame and snaps to the target when within two steps.
        // From 0 to 0.5, delta is 0.025, so after 18 frames the alpha is 0.45 and it is then set
        // to 0.5. A zero gap snaps at once.
        var delta = (toAlpha - poisonMask.color.a) / 20f;
        ToClr.a = poisonMask.color.a;
        while (Mathf.Abs(poisonMask.color.a - toAlpha) > 2 * Mathf.Abs(delta))
        {
            ToClr.a += delta;
            poisonMask.color = ToClr;
            yield return null;
        }
        ToClr.a = toAlpha;
        poisonMask.color = ToClr;
    }

    public override void Init()
    {
        base.Init();
        // Before minute 2, entering resets the strange room's door to its first state.
        if (Singleton<TimeManager>.Instance.NowMin() < 2)
        {
            strangeRoom.State1();
        }
        int now_min = Singleton<TimeManager>.Instance.NowMin();
        CheckPoisonMask(now_min);
        // Entering also grows a spore while the minute is 4 or less.
        CheckTree(now_min);

        //播放雨声
        Singleton<AudioManager>.Instance.PlayEffect("庭院白噪音", 1, true);
    }

    public override void End()
    {
        base.End();
        // Leaving hides the mask, so it fades in again on the next visit from minute 4.
        if (poisonMask.enabled)
        {
            StopCoroutine(FadeMask(0.5f));
            poisonMask.enabled = false;
        }

        Singleton<AudioManager>.Instance.StopEffect("庭院白噪音");
    }

    public void UsePoison()
    {
        poisonNum++;
        // True from the second poison on.
        GameRootView.Instance.GetModel<IGameModel>().playerVO.DrinkTwoPoison = poisonNum >= 2;

    }

    protected override void Update()
    {
        base.Update();
        // Polling catches minute 4 arriving while the player is already here.
        if (RoomMgr.Instance.curRoom == this && !poisonMask.enabled)
        {
            CheckPoisonMask(Singleton<TimeManager>.Instance.NowMin());
        }
    }

    public void EnterTheCore()
    {
        // Two poisons win the game; fewer only show a prompt.
        if (poisonNum >= 2)
        {
            WindowsManager.WM.windowList["FloatPrompt"].GetComponent<FloatPrompt>().Open("香柏树接受了你");
            Singleton<GameManager>.Instance.WinGame();
        }
        else
        {
            WindowsManager.WM.windowList["FloatPrompt"].GetComponent<FloatPrompt>().Open("你还不够资格");
        }
    }
}
