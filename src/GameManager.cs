/*
 * Runs one play session of the scene. Start subscribes the minute deadline and calls StartGame,
 * which resets rooms, player, model, timer and mask and reloads the saved bag and potion slots; a
 * tip appears only on the first launch that DataManager records. At timer minute 6 the poison
 * overlay fades in and the player's life is then set to 0, while WinGame fades to black and loads
 * the end scene. OverGame and LoseGame stop the session, Exit stores slot item ids and quits, and
 * ResetGame wipes the save and quits.
 */
using DordeNex.Data;
using DordeNex.Manager;
using DordeNex.MVCS;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GameManager : Singleton<GameManager>
{
    public GameObject poison;
    public Mirror mirror;
    public Image endImage;
    public string endSceneName;
    public PotionBagSlotWindow potion;
    public PotionBagSlotWindow bag;

    /// <summary>
    /// Handle to the pending tip coroutine, so a later start can stop it before launching another.
    /// </summary>
    Coroutine tryShowMsgCo;
    /// <summary>
    /// Waits 0.1 seconds, then dispatches a centred single-button message box with the controls
    /// tip.
    /// </summary>
    private IEnumerator TryShowMsgBoxInFirstLaunch()
    {
        yield return new WaitForSeconds(0.1f);

        GameRootView.Instance.GetSignal<ShowMessageBoxSignal>().Dispatch(new MessageBoxViewData()
        {
            type = MessageBoxType.SingleBtn,
            Desc = "【小提示】\n\n1.推动水晶球控制移动\n2.双击水晶球与物品互动",
            isCenter = true
        });
    }
    private void Start()
    {
        Singleton<TimeManager>.Instance.UpdateMinSignal.AddListener(Deadline);
        StartGame();
        if (
            !BaseManager<DataManager>.Instance.IsDupLaunch
        )
        {
            // The flag is set and saved before the tip is shown, so later launches skip it.
            BaseManager<DataManager>.Instance.IsDupLaunch = true;
            BaseManager<DataManager>.Instance.Save();

            if (tryShowMsgCo != null)
            {
                StopCoroutine(tryShowMsgCo);
            }
            tryShowMsgCo = StartCoroutine(TryShowMsgBoxInFirstLaunch());
        }
    }

    public void Deadline(int min)
    {
        // Only the update for minute 6 starts the poison fade; every other minute does nothing.
        if (min == 6)
            StartCoroutine(OverIE());
    }

    void QuitGame()
    {
        Application.Quit();
    }

    public void StartGame(bool restart = false)
    {
        // 在场景开局时需要做的几件事
        Debug.Log("Start Game");
        //set poison invisible
        Color color = poison.GetComponent<Image>().color;
        // Only the alpha is zeroed. The overlay keeps its colour, and OverIE fades it back in from
        // this alpha.
        poison.GetComponent<Image>().color = new Color(color.r, color.g, color.b, 0);

        //init
        RoomMgr.Instance.InitMgr();
        // Re-enables window input, which OverIE, WinGame and the room transition mask switch off.
        WindowsManager.WM.ctrlAllow = true;
        PlayerCtrl.Instance.Init();
        GameRootView.Instance.GetModel<IGameModel>().Init();
        //restart timeCrtl
        Singleton<TimeManager>.Instance.StartGame();
        MaskMgr.Instance.Init();

        // A restart keeps the bag and potion slots; a fresh start restores what Exit saved (null,
        // when nothing was saved, empties them).
        if(!restart){
        bag.SetItem(BaseManager<DataManager>.Instance.GetItemMaterialArray());
        potion.SetItem(BaseManager<DataManager>.Instance.GetItemPotionArray());
        // After loading, each slot redraws its sprite and each window recounts its slots.
        foreach (var window in new[] { bag, potion })
        {
            window.itemList.ForEach(item => item.UpdateSprite());
            window.UpdateSlotNum();
        }
        }
    }

    public void OverGame()
    {
        // 在离开场景时需要做的几件事, 这里是stop游戏
        GameRootView.Instance.GetSignal<ResetHorseSignal>().Dispatch();

        BaseManager<DataManager>.Instance.Save();

        Singleton<TimeManager>.Instance.EndGame();
        // ExitMgr ends every room, which clears the dialog and each room's active flag.
        RoomMgr.Instance.ExitMgr();

        BaseManager<DataManager>.Instance.AddRestartCount(1);

        Singleton<AudioManager>.Instance.StopBGM();
    }

    // ====================SaveData=============
    // 存储物品信息
    public int[] GetIndexArray(List<SlotItemBase> items)
    {
        // A null list is logged and yields a one-element array holding 0, not an empty array.
        if (items == null)
        {
            Debug.LogError("存储背包信息错误");
            return new int[1];
        }
        int[] indexArray = new int[items.Count];
        for (int i = 0; i < items.Count; i++)
        {
            // Empty slots are stored as -1. For example, slots holding ids 3, nothing and 7 give
            // [3, -1, 7].
            indexArray[i] = items[i].itemInfo == null ? -1 : items[i].itemInfo.id;
        }
        return indexArray;
    }
    // Save Exit & Reset Exit
    public void Exit()
    {
        // 保存背包物品
        var potion = WindowsManager.WM.windowList["Potion"].GetComponent<PotionBagSlotWindow>();
        // The slot windows are read from the window registry, not from the bag and potion fields,
        // so both keys must be registered.
        var bag = WindowsManager.WM.windowList["Bag"].GetComponent<PotionBagSlotWindow>();

        BaseManager<DataManager>.Instance.SaveItemMaterialWithArray(GetIndexArray(bag.itemList));
        BaseManager<DataManager>.Instance.SaveItemPotionWithArray(GetIndexArray(potion.itemList));
        BaseManager<DataManager>.Instance.Save();
        QuitGame();
    }
    public void ResetGame()
    {
        // 清除存档
        BaseManager<DataManager>.Instance.ResetSaveData();
        QuitGame();
    }
    // ===========================================

    IEnumerator EndIE()
    {
        //过场动画
        yield return new WaitForSeconds(2);
        // Fades endImage from alpha 0 to 1 over two seconds. For example, at t = 0.5 the alpha is
        // 0.25.
        float t = 0;
        //逐渐黑屏
        while (t < 2)
        {
            t += Time.deltaTime;
            endImage.color = new Color(0, 0, 0, t / 2);
            yield return 0;
        }
        //切换场景
        SceneManager.LoadScene(endSceneName);
    }

    IEnumerator OverIE()
    {
        // The overlay may be inactive or its image disabled, so both are switched on before the
        // fade.
        if (poison.activeSelf == false)
        {
            poison.SetActive(true);
        }
        Image poisonImage = poison.GetComponent<Image>();
        if (!poisonImage.enabled)
        {
            poisonImage.enabled = true;
        }
        // Fades from the current alpha up to 1 over three seconds. With a start alpha of 0.2, diff
        // is 0.8, and at t = 1.5 the alpha is 0.2 + 0.5 × 0.8 = 0.6.
        float alpha = poisonImage.color.a;
        float diff = 1 - alpha;
        float t = 0;
        // Window input stays off until StartGame turns it back on.
        WindowsManager.WM.ctrlAllow = false;
        while (t < 3)
        {
            t += Time.deltaTime;
            poisonImage.color = new Color(poisonImage.color.r,
            poisonImage.color.g,
            poisonImage.color.b,
            alpha + (t / 3) * diff);
            yield return 0;
        }
        // Life drops to 0 only after the full three-second fade.
        PlayerCtrl.Instance.UpdateLife(0);
    }

    public void WinGame()
    {
        WindowsManager.WM.ctrlAllow = false;
        // Input is blocked first, so nothing can be used during the two-second wait and the fade.
        StartCoroutine(EndIE());
    }

    public void LoseGame()
    {
        // The session is stopped before the mirror breaks.
        OverGame();
        mirror.Break();
    }
}
