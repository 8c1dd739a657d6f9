/*
 * Mirror driven by an Animator: Break fires the break trigger, and BrokenAudio plays a one-shot
 * effect. Restart empties the Potion and Bag slot windows and then starts the game again through
 * GameManager.
 */
using UnityEngine;
using DordeNex.Manager;

public class Mirror : MonoBehaviour
{
    private Animator animator;

    // Start is called before the first frame update
    void Start()
    {
        animator = GetComponent<Animator>();
    }

    public void Break()
    {
        animator.SetTrigger("break");
    }

    public void Restart()
    {
        // Both windows are looked up by key on every call, so they must be registered in
        // WindowsManager; they are cleared before StartGame runs.
        PotionBagSlotWindow pbw = WindowsManager.WM.windowList["Potion"].GetComponent<PotionBagSlotWindow>();
        PotionBagSlotWindow bgw = WindowsManager.WM.windowList["Bag"].GetComponent<PotionBagSlotWindow>();
        pbw.ClearItem();
        bgw.ClearItem();
        GameManager.Instance.StartGame(true);
    }

    public void BrokenAudio()
    {
        AudioManager.Instance.PlayEffect("破碎", 0.5f, false);
    }
}
