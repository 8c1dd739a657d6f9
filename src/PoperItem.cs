/*
 * Bottom bar button that toggles its window and plays "click" when that leaves the window open.
 * Outside witch form only the NoteBook button works, and the others show a prompt.
 */
using UnityEngine;

public class PoperItem : BottomUIBase
{
	public WindowBase window;

	[HideInInspector]
	public AnimationQueue animationQueue;

	private void Start()
	{
		base.Start();

		animationQueue = new AnimationQueue(armature);
	}

	protected override void ChildClick()
    {
        base.ChildClick();

        if (PlayerCtrl.Instance.curFormID != Form.Witch && uiName != "NoteBook")
		{
			WindowsManager.WM.windowList["FloatPrompt"].GetComponent<FloatPrompt>().Open("变身状态无法打开物品栏");
            return;
		}

        window.CloseOrOpen(false);

		if (window.open)
		{
			ClickArmature();
		}
	}

    public void ClickArmature()
	{
		animationQueue.Play("click", "normal");
	}
}
