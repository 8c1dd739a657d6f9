/*
 * Maps game events to lines spoken by the notebook companion. SetTrigger takes a TalkTrigger and
 * an integer argument, then picks a DialogInventory entry or a random fixed line and passes it to
 * NoteBookDialog. A per-minute listener on TimeManager drives the PerMin case. IntoRoomFirst cases
 * speak at most once per room, using a record kept by DataManager.
 */
using DordeNex.Manager;
using System;
using UnityEngine;

public enum TalkTrigger
{
    PerMin, UsePotion, GetPotion, GetNote, GetMaterial, GetKey, GetRecipe, GetNoteBook,GetClue,
    GetAllClue, WithUnicorn, WithRomance, WithFriendly, WithAppearance, CheckTheBone, UseMagic,
    IntoRoomFirst, LifeChange, LifeTo, Dead
}
public class Talker : Singleton<Talker>,ISignalReciver
{
    public NoteBookDialog dialog;
#region init
    void Start()
    {
        SignalRecive();
    }
    public void SignalRecive()
    {
        // Every minute update calls SetTrigger with PerMin and the minute value.
        TimeManager.Instance.UpdateMinSignal.AddListener((m) => SetTrigger(TalkTrigger.PerMin, m));
    }
#endregion

    public void Talk(int id)
    {
        // Ids are one-based, so Talk(21) reads DialogInventory entry 20.
        dialog.Talk(id - 1);
    }
    public void Talk(params string[] str)
    {
        dialog.Talk(str);
    }
    public void RandomTalk(params string[] str)
    {
        // Random.Range with integers excludes the upper bound, so one of the str.Length lines is
        // chosen; three strings give indexes 0 to 2.
        dialog.Talk(str[UnityEngine.Random.Range(0, str.Length)]);
    }
    public void SetTrigger(TalkTrigger trigger,int arg=0)
    {
        // Triggers with no case here, such as GetKey, GetRecipe and Dead, produce nothing, and so
        // do arguments that no branch matches.
        switch (trigger)
        {
            case TalkTrigger.PerMin:
                // Only minutes 2 and 4 produce a line.
                if(arg == 2)
                {
                    RandomTalk("等等，你感受到了吗？这样的震动是什么意思？", "有没有闻到奇怪的味道？咦，没有鼻子的好像是我吧？","你的家还真是“别致”呢。");
                }
                else if(arg == 4) RandomTalk("我好像听见了死神的脚步声……正在靠近你，不是我。", "对于这一切你并不是毫无头绪吧。","反正都会完蛋的，不如讲讲你的故事吧，魔女小姐。", "这个空间好像马上就要完蛋了诶，那我们也会一起完蛋吧。");
                break;

            case TalkTrigger.CheckTheBone:
                Talk(21);
                break;
            case TalkTrigger.GetAllClue:
                Talk(34);
                break;
            case TalkTrigger.GetMaterial:
                if(arg == 3) Talk(22);
                else if (arg == 7) Talk(23);
                break;
            case TalkTrigger.GetNoteBook:
                if(arg == 0) Talk(3);
                else if (arg == 1) Talk(32);
                else Talk(33);
                break;
            case TalkTrigger.GetClue:
                Talk(11);
                break;
            case TalkTrigger.UseMagic:
                if (arg == 0) Talk(31);
                break;
            case TalkTrigger.UsePotion:
                if(arg == 102) Talk(25);
                else if (arg == 104) Talk(26);
                break;
            case TalkTrigger.GetPotion:
                if (arg == 105) Talk(27);
                break;
            case TalkTrigger.GetNote:
                Talk(12);
                break;
            case TalkTrigger.IntoRoomFirst:
                // The room argument is stored as its decimal text, and it is recorded before any
                // line is chosen. A room with no matching branch, or room 7 entered after minute
                // 2, is therefore still marked and never speaks later.
                if (DataManager.Instance.GetDiaryTalkRecord().Contains(string.Format("{0}",arg))) return;
                DataManager.Instance.RecordDiaryTalk(string.Format("{0}", arg));
                if(arg == 1) Talk(9);
                else if (arg == 2)Talk(4);
                else if (arg == 3)
                {
                    Talk(6);
                    print("yes");
                }else if (arg == 4)Talk(8);
                else if (arg == 5 )Talk(7);
                else if (arg == 6)Talk(10);
                else if (arg == 7 && TimeManager.Instance.NowMin()<=2)Talk(24);
                else if (arg == 8 )Talk(5);
                break;
            case TalkTrigger.WithAppearance:
                Talk(13);
                break;
            case TalkTrigger.WithFriendly:
                Talk(14);
                break;
            case TalkTrigger.WithRomance:
                Talk(18);
                break;
            case TalkTrigger.WithUnicorn:
                if (arg == 0) Talk(15);
                else if (arg == 1) Talk(16);
                else if (arg == 2) Talk(17);
                break;
            case TalkTrigger.LifeChange:
                if(arg == -2) Talk(29);
                break;
            case TalkTrigger.LifeTo:
                if (arg == 1) Talk(30);
                break;
        }
    }
}
