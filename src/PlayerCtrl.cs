/*
 * Player controller reached through the static Instance. Each frame it resolves the health window,
 * takes facing from the joystick and sets Rigidbody2D velocity from the move state the current
 * form chose on the previous frame, then updates that form. It owns life and keeps the health UI
 * in step through UpdateLife. Signals drive damage, healing and mimicry, and death reports a loss
 * two seconds later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DordeNex.Manager;

public class PlayerCtrl : MonoBehaviour, ISignalReciver
{
    private static PlayerCtrl instance;
    public static PlayerCtrl Instance { get { return instance; } }

    public bool isDead;

    public bool rightIdentify = true;
    /// <summary>
    /// 关于角色大小和形态之间的关系（角色一律不做动态调整，大小是美术资源的原因）
    /// 1、人类为基准：大小为1；
    /// </summary>
    public float sortMulit = 1;

    public Form curFormID;
    public PlayerBase curForm;
    /// <summary>
    /// Order matters: index 0 is the witch used on start, Init and forced exit, and 1, 2 and 3 are
    /// the flower, unicorn and bookcase that ChangeForm picks.
    /// </summary>
    public GameObject[] forms;
    [HideInInspector]
    public VariableJoystick joystick;
    public MoveDir moveDir;
    public MoveState moveState;
    public float walkSpeedRate = 0.6f;

    public int life = 4;
    /// <summary>
    /// 基础移动速度
    /// </summary>
    public float speed = 5f;
    private float curSpeed;

    private HealthUIManager healthUI;
    public DragonBones.UnityArmatureComponent FX;

    private Rigidbody2D rb;

    private Coroutine mimicryCor;

    private void Awake()
    {
        instance = this;
        rb = GetComponent<Rigidbody2D>();
    }

    private void Start()
    {
        curSpeed = speed;
        joystick = JoystickMgr.Instance.GetComponent<VariableJoystick>();
        SignalRecive();

        //一开始的拟态状态是女巫
        curFormID = Form.Witch;
        ActiveFormGO(forms[0]);
        curForm = forms[0].GetComponent<PlayerBase>();
    }
    public void Init()
    {
        // isDead must be cleared before UpdateLife, which ignores every call while dead, or life
        // would not return to 4.
        isDead = false;
        //一开始的拟态状态是女巫
        UpdateLife(4);
        curFormID = Form.Witch;
        ActiveFormGO(forms[0]);
        ActiveFormGO(forms[0]);
        curForm = forms[0].GetComponent<PlayerBase>();
    }

    /// <summary>
    /// Looks the Health window up on each Update until it is found; UpdateLife uses it.
    /// </summary>
    private void GetTheWindow()
    {
        if (healthUI == null)
        {
            healthUI = WindowsManager.WM.windowList["Health"].GetComponent<HealthUIManager>();
        }
    }

    /// <summary>
    /// Moves life to an absolute value: higher targets regenerate hearts, lower ones remove them,
    /// and zero or below clamps to 0 and starts death. Example: with life 4, toLife -1 calls
    /// SubLifeTo(-1), an offset of 5 that empties the hearts, then Dead runs and life is stored as
    /// 0.
    /// </summary>
    public void UpdateLife(int toLife)
    {
        if (isDead)
        {
            return;
        }

        //如果只有一条命了那么触发台词
        if (toLife == 1)
        {
            Talker.Instance.SetTrigger(TalkTrigger.LifeTo, 1);
        }

        if (toLife > life)
        {
            healthUI.AddLifeTo(toLife);
        }
        else if (toLife < life)
        {
            healthUI.SubLifeTo(toLife);
        }


        //如果没有生命值了那么迷路失败
        if (toLife <= 0)
        {
            toLife = 0;
            Dead();
        }

        // life is assigned after Dead runs, so the 0 is stored even though isDead is now set.
        life = toLife;
    }

    /// <summary>
    /// The LifeChange trigger fires only when the result is above 1 and passes the signed change;
    /// with life 2 and add 1 it fires with 1, then life moves to 3.
    /// </summary>
    public void AddLife(int add)
    {
        if (life + add > 1)
        {
            Talker.Instance.SetTrigger(TalkTrigger.LifeChange, add);
        }
        UpdateLife(life + add);
    }

    /// <summary>
    /// Runs once per death: it fires the Dead talk trigger with the restart count, blocks window
    /// control, closes windows, plays the death clip, stops joystick and body, then waits in
    /// DeadDelayIE.
    /// </summary>
    public void Dead()
    {
        if (isDead)
            return;
        
        Talker.Instance.SetTrigger(TalkTrigger.Dead, DataManager.Instance.GetRestartCount());

        isDead = true;
        WindowsManager.WM.ctrlAllow = false;

        
        // Switching back first makes curForm the witch, so the DeadAnim that follows plays the
        // witch's "dead" clip.
        if (curFormID != Form.Witch)
        {
            ChangeForm(true);
        }
        CloseThePoperWindow();
        curForm.DeadAnim();
        JoystickMgr.Instance.joystick.StopPointer();
        rb.velocity = Vector2.zero;
        StartCoroutine(DeadDelayIE());
    }

    /// <summary>
    /// Closes the Bag, Potion and NoteBook windows, and closes the magic folder through the Wand UI
    /// only when it is open.
    /// </summary>
    private void CloseThePoperWindow()
    {
        WindowsManager.WM.windowList["Bag"].Close(false);
        WindowsManager.WM.windowList["Potion"].Close(false);
        WindowsManager.WM.windowList["NoteBook"].Close(false);
        if (WindowsManager.WM.windowList["MagicFolder"].open)
        {
            BottomMgr.BM.buList["Wand"].GetComponent<WandUI>().ForceClose();
        }
    }


    IEnumerator DeadDelayIE()
    {
        yield return new WaitForSeconds(2);
        GameManager.Instance.LoseGame();
    }

    private void Update()
    {
        GetTheWindow();
        ChangeMoveDir();
        Move();
        curForm.UpdateForm();

        if (Input.GetKeyDown(KeyCode.X))
        {
            Dead();
        }
    }



    /// <summary>
    /// Activates go and deactivates every other entry in forms, which leaves one form active when
    /// go is among them.
    /// </summary>
    public void ActiveFormGO(GameObject go)
    {
        go.SetActive(true);

        for (int i = 0; i < forms.Length; i++)
        {
            if (forms[i] != go) {forms[i].SetActive(false);}
        }
    }

    /// <summary>
    /// When exit is true it always returns to the witch. Otherwise the room id picks the form: 8
    /// gives the flower, 5 the unicorn and 3 the bookcase. Any other room keeps the form, shows a
    /// prompt and stops the mimicry timer. The FX "Sprite" clip plays in every case.
    /// </summary>
    public void ChangeForm(bool exit = false)
    {
        GameObject goChange = forms[0];
        FX.animation.Play("Sprite", 1);
      
        //优先转化为女巫（受到伤害后紧急备用）
        if (exit)
        {
            goChange = forms[0];
            ActiveFormGO(goChange);
            curForm = goChange.GetComponent<PlayerBase>();
            curFormID = Form.Witch;
        }
        else
        {
            //根据当前位置的状态来进行转变
            if (RoomMgr.Instance.curRoom.id == 8)
            {
                Talker.Instance.Talk(28);
                CloseThePoperWindow();
                goChange = forms[1];
                ActiveFormGO(goChange);
                curForm = goChange.GetComponent<PlayerBase>();
                curFormID = Form.Flower;
            }
            else if (RoomMgr.Instance.curRoom.id == 5)
            {
                Talker.Instance.Talk(28);
                CloseThePoperWindow();
                goChange = forms[2];
                ActiveFormGO(goChange);
                curForm = goChange.GetComponent<PlayerBase>();
                curFormID = Form.Unicorn;
            }
            else if (RoomMgr.Instance.curRoom.id == 3)
            {
                Talker.Instance.Talk(28);
                CloseThePoperWindow();
                goChange = forms[3];
                ActiveFormGO(goChange);
                curForm = goChange.GetComponent<PlayerBase>();
                curFormID = Form.Bookcase;
            }
            else
            {
                CloseThePoperWindow();
                WindowsManager.WM.windowList["FloatPrompt"].GetComponent<FloatPrompt>().Open("附近没有可以拟态的东西");
                if(mimicryCor != null)
                {
                    StopCoroutine(mimicryCor);
                }
            }

        }

        // With speed 5 and a moveSpeedRate of 0.8, curSpeed becomes 4; when no room matched,
        // goChange is still forms[0].
        curSpeed = goChange.GetComponent<PlayerBase>().moveSpeedRate * speed;

    }

    /// <summary>
    /// Poison and failed magic cost 2 life, TimeStop and TimeImprint cost 1, regenerate adds 2 up
    /// to 4, and mimicry changes form; hurt or magic clips play only in witch form.
    /// </summary>
    public void SignalRecive()
    {
        SignalPoster.SP.AddListener("poison", () =>
        {
            AudioManager.Instance.PlayEffect("受伤", 0.5f, false);
            if (curFormID == Form.Witch) { curForm.animationQueue.Play("hurt", "idle"); }
            // Mathf.Max keeps the target at 0 or above: with life 1, poison asks for 0 and
            // UpdateLife starts death.
            UpdateLife(Mathf.Max(0, life - 2));
        });

        SignalPoster.SP.AddListener("mimicry", () =>
        {
            ChangeForm();
            if(mimicryCor != null)
            {
                StopCoroutine(mimicryCor);
            }
            // Any running timer is replaced, so taking mimicry again restarts the full duration of
            // the potion with id 101.
            mimicryCor = StartCoroutine(FormIE(InfoMap.Instance.GetPotion(101).duration));
        });

        SignalPoster.SP.AddListener("regenerate", () =>
        {
            UpdateLife(Mathf.Min(4, life + 2));
        });

        SignalPoster.SP.AddListener("MagicFailed", () =>
        {
            if (curFormID == Form.Witch) { curForm.animationQueue.Play("hurt","idle"); }
                
            UpdateLife(Mathf.Max(0, life - 2));
        });

        SignalPoster.SP.AddListener("TimeStop", () =>
        {
            if (curFormID == Form.Witch) { curForm.animationQueue.Play("magic", "hurt","idle"); }
            UpdateLife(Mathf.Max(0, life - 1));
        });

        SignalPoster.SP.AddListener("TimeImprint", () =>
        {
            if (curFormID == Form.Witch) { curForm.animationQueue.Play("magic", "hurt", "idle"); }
            UpdateLife(Mathf.Max(0, life - 1));
        });

        SignalPoster.SP.AddListener("Enter", () =>
        {
            if (curFormID == Form.Witch) { curForm.animationQueue.Play("magic", "idle"); }
        });
    }

    /// <summary>
    /// Returns to the witch after the duration, or earlier as soon as the Mimicry buff turns off.
    /// </summary>
    IEnumerator FormIE(float duration)
    {
        float t = 0;
        while(t < duration)
        {
            // Waits a frame first, so the buff set by the same mimicry signal is on before it is read.
            yield return 0;
            t += Time.deltaTime;
            if (!RoomMgr.Instance.buffList[(int)RoomMgr.BuffType.Mimicry])
            {
                break;
            }
        }
        ChangeForm(true);
    }

    /// <summary>
    /// Velocity uses the normalized joystick direction, so speed does not grow with deflection.
    /// Example: with curSpeed 5 and walkSpeedRate 0.6, walking in any direction gives speed 3.
    /// </summary>
    private void Move()
    {
        if (isDead)
            return;
        

        //角色的整体方向判断与修改
        float scaleX = Mathf.Abs( transform.localScale.x) * (rightIdentify ? 1 : -1);
        switch (moveDir)
        {
            case MoveDir.Right:
                transform.localScale = new Vector3(scaleX, transform.localScale.y, transform.localScale.z);
                break;
            case MoveDir.Left:
                transform.localScale = new Vector3(-scaleX, transform.localScale.y, transform.localScale.z);
                break;
            default:
                break;
        }

        //角色的运动主体
        Vector3 posOffset = Vector3.zero;
        switch (moveState)
        {
            case MoveState.Walk:
                posOffset = new Vector3(joystick.Horizontal, joystick.Vertical, 0);
                posOffset = posOffset.normalized * curSpeed * walkSpeedRate;
                break;
            case MoveState.Run:
                posOffset = new Vector3(joystick.Horizontal, joystick.Vertical, 0);
                posOffset = posOffset.normalized * curSpeed;
                break;
            case MoveState.Idle:
                break;
            default:
                break;
        }

        rb.velocity = posOffset;
    }

    /// <summary>
    /// A centred stick with Horizontal 0 keeps the last facing.
    /// </summary>
    private void ChangeMoveDir()
    {
        if (joystick.Horizontal > 0)
        {
            moveDir = MoveDir.Right;
        }
        else if (joystick.Horizontal < 0)
        {
            moveDir = MoveDir.Left;
        }
    }
}

/// <summary>
/// The witch is the human form, so Human names the same value.
/// </summary>
public enum Form
{
    Witch,
    Flower,
    Unicorn,
    Bookcase,
    Human = Witch,
}

public enum MoveState
{
    Idle,
    Walk,
    Run,
}

public enum MoveDir
{
    Right,
    Left,
}
