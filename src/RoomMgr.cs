/*
 * Owns the rooms array, the current room and four timed buffs. Awake registers the instance and
 * gives every room this manager. Start fills the coroutine table and subscribes to the mimicry,
 * sight, TimeStop and TimeImprint signals, each of which restarts that buff's BuffTimer. InitMgr
 * resets the player, every room and all buffs and makes room 0 current; ChangeRoom ends one room
 * and enters another; ExitMgr ends all rooms. Rooms read buffList each frame, and the time-stop
 * buff pairs a stop-time signal with a resume-time signal.
 */
using System.Collections;
using System.Collections.Generic;
using DordeNex.Data;
using DordeNex.MVCS;
using UnityEngine;

/// <summary>房间管理类，主管房间间的切换</summary>
public class RoomMgr : MonoBehaviour, ISignalReciver
{
    /// <summary>
    /// The order sets each buff's index into buffList, and cnt sizes that array, so new buffs must
    /// go before cnt.
    /// </summary>
    public enum BuffType
    {
        Sight,
        Mimicry,
        TimeStop,
        TimeImprint,

        cnt,
    }

    /// <summary>
    /// Fade used by DeliverTheWitch.
    /// </summary>
    public RoomTransitionMask mask;

    public static RoomMgr Instance { get; private set; }
    /// <summary>
    /// One running timer per buff. Entries are added in Start and must exist before any signal
    /// handler reads them.
    /// </summary>
    private Dictionary<BuffType, Coroutine> corDic = new Dictionary<BuffType, Coroutine>();

    /// <summary>
    /// Indexed by (int)BuffType; an entry is true while that buff's timer runs.
    /// </summary>
    public bool[] buffList = new bool[(int)BuffType.cnt];

    public List<RoomBase> doorPasses;
    public Transform birthPoint;
    public RoomBase curRoom;
    // 数组, 索引即是房间号
    public RoomBase[] rooms;
    private void Awake()
    {
        // Only the first instance is kept; a later one does not replace it.
        if (Instance == null) Instance = this;

        // Every room needs mgr before its Update reads buffList.
        for (int i = 0; i < rooms.GetLength(0); i++) rooms[i].mgr = this;

    }

    private void Start()
    {
        corDic.Add(BuffType.Sight, null);
        corDic.Add(BuffType.Mimicry, null);
        corDic.Add(BuffType.TimeStop, null);
        corDic.Add(BuffType.TimeImprint, null);

        // Subscriptions happen after the table is filled, because the handlers index it.
        SignalRecive();
        InitMgr();
    }

    public void SignalRecive()
    {
        SignalPoster.SP.AddListener("mimicry", () =>
        {
            // Mimicry also sets the player's appearance to Human at once; the timer below does not
            // change it back.
            GameRootView.Instance.GetModel<IGameModel>().playerVO.CurAppearance = Appearance.Human;
            if (corDic[BuffType.Mimicry] != null)
            {
                StopCoroutine(corDic[BuffType.Mimicry]);
            }
            // Re-triggering a buff stops the old timer and starts a new one, so the full duration
            // restarts. The new timer sets the flag true immediately, so the flag never drops in
            // between.
            corDic[BuffType.Mimicry] = StartCoroutine(BuffTimer(BuffType.Mimicry));
        });

        SignalPoster.SP.AddListener("sight", () =>
        {
            if (corDic[BuffType.Sight] != null)
            {
                StopCoroutine(corDic[BuffType.Sight]);
            }
            corDic[BuffType.Sight] = StartCoroutine(BuffTimer(BuffType.Sight));
        });

        SignalPoster.SP.AddListener("TimeStop", () =>
        {
            if (corDic[BuffType.TimeStop] != null)
            {
                StopCoroutine(corDic[BuffType.TimeStop]);
            }
            corDic[BuffType.TimeStop] = StartCoroutine(BuffTimer(BuffType.TimeStop));
        });
        SignalPoster.SP.AddListener("TimeImprint", () =>
        {
            if (corDic[BuffType.TimeImprint] != null)
            {
                StopCoroutine(corDic[BuffType.TimeImprint]);
            }
            corDic[BuffType.TimeImprint] = StartCoroutine(BuffTimer(BuffType.TimeImprint));
        });
    }

    private IEnumerator BuffTimer(BuffType type)
    {
        // Each case sets its flag, waits the configured potion or spell duration, then clears the
        // flag. A timer stopped early never clears its flag, so InitMgr and StopAllBuff clear
        // every flag themselves.
        float duration;
        switch (type)
        {
            case BuffType.Sight:
                duration = InfoMap.Instance.GetPotion("灵视药剂").duration;
                buffList[(int)BuffType.Sight] = true;
                yield return new WaitForSeconds(duration);
                buffList[(int)BuffType.Sight] = false;
                break;
            case BuffType.Mimicry:
                duration = InfoMap.Instance.GetPotion("拟态药剂").duration;
                buffList[(int)BuffType.Mimicry] = true;
                yield return new WaitForSeconds(duration);
                buffList[(int)BuffType.Mimicry] = false;
                break;
            case BuffType.TimeStop:
                duration = InfoMap.Instance.GetMagic("TimeStopper").duration;
                buffList[(int)BuffType.TimeStop] = true;
                // InitMgr and StopAllBuff send the resume signal themselves when they stop this
                // wait.
                GameRootView.Instance.GetCommandSignal<StopTimeCommandSignal>().Dispatch();
                // A re-trigger stops this wait, and the new timer dispatches the stop signal
                // again; only the last timer sends the resume.
                yield return new WaitForSeconds(duration);
                buffList[(int)BuffType.TimeStop] = false;
                GameRootView.Instance.GetCommandSignal<ResumeTimeCommandSignal>().Dispatch();
                break;
            case BuffType.TimeImprint:
                duration = InfoMap.Instance.GetMagic("TimeImprint").duration;
                buffList[(int)BuffType.TimeImprint] = true;
                yield return new WaitForSeconds(duration);
                buffList[(int)BuffType.TimeImprint] = false;
                break;
        }


    }


    public void InitMgr()
    {
        // The player is moved to the birth point before the rooms reset.
        PlayerCtrl.Instance.transform.position = birthPoint.position;
        for (int i = 0; i < rooms.GetLength(0); i++)
        {
            rooms[i].GameInit();
            // GameInit leaves isActive untouched, so it is cleared here for every room.
            if (rooms[i].isActive) rooms[i].isActive = false;
        }
        foreach (var item in corDic.Values)
        {
            if (item != null)
                StopCoroutine(item);
        }
        // A stopped TimeStop timer never reaches its resume, so time is resumed here while the
        // flag is still set. The flags are cleared only after this check.
        if (buffList[(int)BuffType.TimeStop])
            GameRootView.Instance.GetCommandSignal<ResumeTimeCommandSignal>().Dispatch();
        
        for (int i = 0; i < buffList.Length; i++)
        {
            buffList[i] = false;
        }

        // Blocks joystick input for 1.5 seconds while the entry animation plays.
        StartCoroutine(PlayerTimer());

        // Room 0 becomes current without calling its Init, so no entry dialogue runs for it.
        curRoom = rooms[0];
        rooms[0].isActive = true;

    }
    /// <summary>
    /// Same buff teardown as InitMgr, without touching rooms or the player.
    /// </summary>
    public void StopAllBuff()
    {
        foreach (var item in corDic.Values)
        {
            if (item != null)
                StopCoroutine(item);
        }
        if (buffList[(int)BuffType.TimeStop])
            GameRootView.Instance.GetCommandSignal<ResumeTimeCommandSignal>().Dispatch();
        
        for (int i = 0; i < buffList.Length; i++)
        {
            buffList[i] = false;
        }
    }

    public void ExitMgr()
    {
        for (int i = 0; i < rooms.GetLength(0); i++)
        {
            rooms[i].End();
            if (rooms[i].isActive) rooms[i].isActive = false;
        }
    }

    private IEnumerator PlayerTimer()
    {
        // Waits one frame, then plays the current form's animation queue when it has one.
        yield return 0;
        PlayerCtrl.Instance.curForm.animationQueue?.Play(new string[] { "star", "idle" });

        JoystickMgr.Instance.ctrlAllow = false;
        yield return new WaitForSeconds(1.5f);
        JoystickMgr.Instance.ctrlAllow = true;
    }
    /// <param name="pre">前一个房间号</param>
    /// <param name="next">下个房间号</param>
    public void ChangeRoom(int pre, int next)
    {
        // Any index at or past the array length is rejected with a warning and no change.
        if (pre >= rooms.GetLength(0) || next >= rooms.GetLength(0))
        {
            Debug.LogWarning("切换房间索引越界");
            return;
        }

        // The old room ends before the new one starts, so the dialog is cleared by End and again
        // by the new room's TalkIE.
        rooms[pre].End();
        curRoom = rooms[next];
        rooms[next].Init();

        // Any other room still marked active is cleared. This relies on each room's id equalling
        // its index.
        for (int i = 0; i < rooms.GetLength(0); i++)
        {
            if (rooms[i].id != next && rooms[i].isActive)
                rooms[i].isActive = false;
        }
    }
    /// <summary>
    /// Only the destination is used: the mask covers the screen, moves the player there and
    /// uncovers it.
    /// </summary>
    public void DeliverTheWitch(Transform depart, Transform destination)
    {
        mask.Transition(destination);
    }
}
