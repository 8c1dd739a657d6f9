/*
 * Runs NPC conversations. A press picks the first ConditionTalk entry whose magic, potion and
 * racing checks pass, else the next NormalTalk entry. The entry's endEvent may remove the NPC,
 * mark it dead, or offer a unicorn race. Otherwise its lines go to TalkToNPC with a reward given
 * once per RewardId, plus an afterTalk callback that sets diary triggers, restores the idle
 * animation and releases the shared talk guard. Update occasionally shows AutoTalk lines, and Init
 * restores the starting state.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using DragonBones;
using DordeNex.MVCS;
using DordeNex.Data;

/// <summary>
/// Requirements for a ConditionForNPC entry: magic is tested by checkMagic, potion and appearance
/// by checkPotion, sp by checkHorseSpecial.
/// </summary>
[System.Serializable]
public class ConditionConfig 
{
    public DordeNex.Data.Appearance appearance;
    public PotionState potion;
    public MagicState magic;
    public SpecialTag sp;
};

[System.Serializable]
public class RewardConfig
{
    public ItemType Type;
    public string RewardId;
}

[System.Serializable]
public class BaseTalk 
{
    public List<string> TalkGroup = new List<string>();
    public RewardConfig Reward;
    public EndEvent endEvent;
	public int DiaryTalkIdx;
};

[System.Serializable]
public class ConditionForNPC: BaseTalk
{
    public ConditionConfig Condition;
};

/// <summary>
/// costHp applies only when an entry of exactly this type is spoken, which in practice means
/// NormalTalk entries.
/// </summary>
[System.Serializable]
public class TalkForNPC : BaseTalk
{
    public int costHp;
};

[System.Serializable]
public class AutoTalkForNPC  
{
    public List<string> TalkGroup = new List<string>();
};


public class NPCInteract : InteractBase
{
    public UnityArmatureComponent armature;
    public float OffsetY;

    public string DefaultAnimName = "idle";
    public string ActionAnimName = "";
    public List<ConditionForNPC> ConditionTalk = new List<ConditionForNPC>();
    public List<TalkForNPC> NormalTalk = new List<TalkForNPC>();
    public List<AutoTalkForNPC> AutoTalk = new List<AutoTalkForNPC>();
    public bool canInteractWhenTimeStop;

    /// <summary>
    /// Index of the next NormalTalk entry; it stops at the last one, so that entry repeats.
    /// </summary>
    private int NormalTalkIdx = 0;
    /// <summary>
    /// Set by the Destroy and Cancel end events; it blocks triggers, animations and auto talk until
    /// Init.
    /// </summary>
    private bool IsEnd{ get; set; }
    private bool IsInInteracting{ get; set; }

    private HashSet<string> RecordReward = new HashSet<string>();
    private AnimationQueue animationQueue;
    private string curAnimName;

    /// <summary>
    /// Static, so every NPC shares it: only one conversation can run at a time across all NPCs.
    /// </summary>
    private static bool isInTalking = false;

    /// <summary>
    /// Cleared at the start of each press; the first of checkHorseSpecial, getConditionTalk or the
    /// NormalTalk branch to fill it decides what runs after the dialogue.
    /// </summary>
    private TextDialogData.AfterTalk afterTalk;

    [Inject] public TalkWithNPCSignal TalkToNPC {get;set;}
    [Inject] public ShowMessageBoxSignal ShowMsgBox {get;set;}
    [Inject] public GetItemCommandSignal GetItem {get;set;}
    [Inject] public StartRacingSignal StartRacing {get;set;}
    [Inject] public EndRacingSignal EndRacing {get;set;}
    [Inject] public IGameModel GameModel {get;set;}

    [Inject] public StopTimeSignal StopTime {get;set;}
    [Inject] public ResumeTimeSignal ResumeTime {get;set;}

    /// <summary>
    /// A loop passes -1 as the DragonBones play count, otherwise 1. curAnimName is kept for
    /// OnTimeResume. Calls after IsEnd do nothing, which is why Cancel plays dead before setting
    /// IsEnd.
    /// </summary>
    private void TryPlayAnim(string animName, bool isLoop = true)
    {
        if(IsEnd){
            return;
        }
        if(armature != null && armature.animation != null ){
            armature.animation.Play(animName, isLoop ? -1 : 1);
            curAnimName = animName;
        }
    }

    private void TryStopAnim()
    {
        if(armature != null && armature.animation.isPlaying){
            armature.animation.Stop();
        }
    }

    
    /// <summary>
    /// Resets for a scene rewind: it reactivates the parent and collider that Destroy or Cancel
    /// turned off, rewinds NormalTalk, clears IsEnd and the talk flags, and forgets given rewards.
    /// Clearing the static guard affects every NPC.
    /// </summary>
    public void Init()
    {
        GameObject follow = gameObject.transform.parent.gameObject;
        if(!follow.activeSelf){
            follow.SetActive(true);
        }
        Collider2D col = gameObject.GetComponent<Collider2D>();
        if(!col.enabled){
            col.enabled = true; 
        }

        NormalTalkIdx = 0;
        IsEnd = false;
        isInTalking = IsInInteracting = false;
        
        RecordReward.Clear();

        TryPlayAnim(DefaultAnimName, true);
    }

    protected override void Start()
    {
        base.Start();
        if(armature){
            animationQueue =  new AnimationQueue(armature);
        }
        StopTime.AddListener(OnTimeStop);
        ResumeTime.AddListener(OnTimeResume);
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        IsInInteracting = false;
        TryPlayAnim(DefaultAnimName, true);
    }

    public override void EnterTrigger(Collider2D other)
    {
        if(IsEnd){
            return;
        }
        if(!canInteractWhenTimeStop && Singleton<DordeNex.Manager.TimeManager>.Instance.IsPaused){
            return;
        }

        IsInInteracting = true;

        events.AddListener(interactNPC);
    }

    public override void ExitTrigger(Collider2D other)
    {
        if(IsEnd){
            return;
        }
        if(!IsInInteracting){
            return;
        }
        IsInInteracting = false;
    }

    public override void OnTimeStop()
    {
        base.OnTimeStop();
        TryStopAnim();
    }
    
    /// <summary>
    /// Replays the last animation as a loop; once IsEnd is set nothing replays.
    /// </summary>
    public override void OnTimeResume()
    {
        base.OnTimeResume();
        TryPlayAnim(curAnimName, true);
    }

    /// <summary>
    /// TimeStop needs its buff and shows a can't-catch prompt when missing; TimeImprint needs its
    /// buff silently; any other magic state passes.
    /// </summary>
    private bool checkMagic(ConditionConfig config)
    {
        bool[] buffList = RoomMgr.Instance.buffList;
        switch(config.magic){
            case MagicState.TimeStop: {
                bool ret = buffList[(int)RoomMgr.BuffType.TimeStop];
                if(!ret){
                    WindowsManager.WM.windowList["FloatPrompt"].GetComponent<FloatPrompt>().Open("飞太快了，抓不住。");
                }
                return ret;
            }
            case MagicState.TimeImprint:
                return buffList[(int)RoomMgr.BuffType.TimeImprint];
        }

        return true;
    }

    //替身术的 应当在Npc内实现
    private bool checkPotion(ConditionConfig config)
    {
        bool[] buffList = RoomMgr.Instance.buffList;
        bool ret = true;
        if(config.potion == PotionState.Mimicry){
            ret = buffList[(int)RoomMgr.BuffType.Mimicry];
            if(!ret){
                return false;
            }
            switch(config.appearance){
                    case Appearance.Bookcase:
                        return PlayerCtrl.Instance.curFormID == Form.Bookcase;
                    case Appearance.Horse:
                        return PlayerCtrl.Instance.curFormID == Form.Unicorn;
                    case Appearance.Flower:
                        return PlayerCtrl.Instance.curFormID == Form.Flower;
                    case Appearance.Human:
                        return true;
            }
        }
        else if(config.potion == PotionState.Sight){
            ret = buffList[(int)RoomMgr.BuffType.Sight];
        }
        
       return ret;
    }

    //独角兽特有的check
    private bool checkHorseSpecial(ConditionConfig config, int diaryTalkIdx = 0)
    {
        bool[] buffList = RoomMgr.Instance.buffList;
        if(config.sp == SpecialTag.WinRacing || config.sp == SpecialTag.LoseRacing || config.sp == SpecialTag.AfterWinRacing ){
            if(GameModel.playerVO.IsInRacing){
                bool ret = false;
                if(config.sp == SpecialTag.WinRacing){
                    
                    ret = GameModel.playerVO.IsWinRacing;
                    afterTalk = ()=>{
                        GameModel.playerVO.IsInRacing = false;
                        EndRacing.Dispatch();
                        Singleton<Talker>.Instance.SetTrigger((TalkTrigger)diaryTalkIdx, 2);
						isInTalking = false;
                    };
                }else if(config.sp == SpecialTag.LoseRacing){
                    
                    ret = !GameModel.playerVO.IsWinRacing;
                    afterTalk = ()=>{
                        GameModel.playerVO.IsInRacing = false;
                        EndRacing.Dispatch();
                        Singleton<Talker>.Instance.SetTrigger((TalkTrigger)diaryTalkIdx, 1);
						isInTalking = false;
                    };
                }
                return ret;
            }else{
                return config.sp == SpecialTag.AfterWinRacing && GameModel.playerVO.IsWinRacing;
            }
        }

        return true;
    }

    //选择对话类型
    private BaseTalk getConditionTalk()
    {
        if(ConditionTalk.Count <= 0){
            return null;
        }
        foreach(var item in ConditionTalk){
            var condition = item.Condition;
            if(checkMagic(condition) && checkPotion(condition)){
                int diaryTalkIdx = item.DiaryTalkIdx;
                if(checkHorseSpecial(condition, diaryTalkIdx)){
                    //绑定原生的回调(非魔法解除)
                    if(afterTalk == null){
                        afterTalk = ()=>{
							if(diaryTalkIdx != 0)
                            	Singleton<Talker>.Instance.SetTrigger((TalkTrigger)diaryTalkIdx, 0);
                            TryPlayAnim(DefaultAnimName, true);
							isInTalking = false;
                        };
                    }
                    return item;
                }
            }
            
        }
        return null;
    }

    //具体的交互逻辑
    private void interactNPC()
    {
        // A press while any NPC's conversation is running is ignored.
        if(isInTalking){
            return;
        }
        isInTalking = true;

        Debug.Log("------DO TALK-------");
        afterTalk = null;
        //播放交互动画
        TryPlayAnim(ActionAnimName, true);

        //存在条件对话
        BaseTalk talkGroup = getConditionTalk();
        //没有找到满足条件的对话
        if(talkGroup == null) {
            //存在普通对话
            if(NormalTalk.Count > 0){
                // With three NormalTalk entries, successive presses give entries 0, 1, 2, 2, 2 and
                // so on.
                talkGroup = NormalTalk[NormalTalkIdx];

                //还存在普通对话
                if(NormalTalkIdx < NormalTalk.Count-1){
                    NormalTalkIdx ++;
                }

                if(talkGroup != null && afterTalk == null){
                    afterTalk = ()=>{
                        //绑定日记交互回调
						if(talkGroup.DiaryTalkIdx != 0)
							Singleton<Talker>.Instance.SetTrigger((TalkTrigger)talkGroup.DiaryTalkIdx, 0);
                        TryPlayAnim(DefaultAnimName, true);
                        isInTalking = false;
                    };
                }
            }
        }
        
        // No talk matched: the guard is released so the next press can try again.
        if(talkGroup == null) {
            isInTalking = false;
            return;
        }
        
        switch(talkGroup.endEvent){
            // Gives the reward only when it has a non-empty RewardId, then disables the collider
            // and hides the parent; no dialogue is shown.
            case EndEvent.Destroy:{
                this.IsEnd = true;
                if(talkGroup.Reward!= null && !string.IsNullOrEmpty(talkGroup.Reward.RewardId)){
                    GetItem.Dispatch(talkGroup.Reward.Type, talkGroup.Reward.RewardId);
                }
                gameObject.GetComponent<Collider2D>().enabled = false;
                gameObject.transform.parent.gameObject.SetActive(false);
                isInTalking = false;
                return;
                }
            // Unlike Destroy, this continues to the dialogue below after the NPC is marked dead.
            case EndEvent.Cancel:{
                TryPlayAnim("dead", false);
                IsEnd = true;
                gameObject.GetComponent<Collider2D>().enabled = false;
                break;
            }
            // Only asks whether to race; confirming sets IsInRacing and dispatches StartRacing. No
            // dialogue follows, and the guard is released at once.
            case EndEvent.StartRacing:
                ShowMsgBox.Dispatch(new MessageBoxViewData{
                    type = MessageBoxType.DoubleBtn,
                    Desc = "要和独角兽赛跑吗？",
                    OnConfirm = ()=>{
                        GameModel.playerVO.IsInRacing = true;
                        StartRacing.Dispatch();
                    },
                    isCenter = true
                });
                isInTalking = false;
                return;
        }
        //对话
        RewardConfig reward = talkGroup.Reward;
        // talkGroup.Reward is dereferenced here, so every group reaching this point needs one.
        // Repeating a group sends a null reward until Init clears RecordReward.
        if(RecordReward.Contains(reward.RewardId)){
            reward = null;
        }else{
            RecordReward.Add(reward.RewardId);
        }

        // On this path isInTalking stays true; only the afterTalk callback handed over here clears
        // it.
        TalkToNPC.Dispatch(new TextDialogData{
            follow = gameObject.transform.parent.gameObject,
            IsAuto = false,
            words = talkGroup.TalkGroup.ToArray(),
            reward = reward,
            afterTalkHandle = afterTalk,
            OffsetY = OffsetY
        });

        //受伤
        if(talkGroup.GetType() == typeof(TalkForNPC)){
            int costHp = (talkGroup as TalkForNPC).costHp;
            if(costHp != 0){
                Singleton<DordeNex.Manager.AudioManager>.Instance.PlayEffect("受伤", 0.5f);
                //重置当前表情动画
                if(PlayerCtrl.Instance.curFormID == Form.Human){
                    PlayerCtrl.Instance.curForm.animationQueue.Play("hurt", "idle");
                }
                PlayerCtrl.Instance.AddLife(-costHp);
                if(animationQueue != null){
                    animationQueue.Play("hit", DefaultAnimName);
                    // Set so that a time resume restores the default animation rather than
                    // ActionAnimName.
                    curAnimName = DefaultAnimName;
                }
            }
        }
    }

    private System.Random rand = new System.Random();
    private float timer = 0;
    /// <summary>
    /// After every 7 seconds of unpaused time, there is about an even chance that a random AutoTalk
    /// group is shown as an automatic dialogue. This does not check the talk guard.
    /// </summary>
    void Update()
    {
        if(IsEnd || AutoTalk.Count <= 0 || Singleton<DordeNex.Manager.TimeManager>.Instance.IsPaused){
            return;
        }
        timer += Time.deltaTime;
        if(timer > 7){
            timer = 0;
            if(rand.NextDouble() > 0.5){
                var words = AutoTalk[rand.Next(AutoTalk.Count)].TalkGroup.ToArray();
                TalkToNPC.Dispatch(new TextDialogData{
                    follow = gameObject.transform.parent.gameObject,
                    IsAuto = true,
                    words = words,
                    OffsetY = OffsetY
                });
            }
                
        }
    } 
}

public enum SpecialTag
{
    NONE,
    WinRacing,
    LoseRacing,
    AfterWinRacing,
}

public enum EndEvent
{
    NONE,
    Destroy,
    Cancel,
    StartRacing,
}
