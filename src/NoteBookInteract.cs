/*
 * While canInteract is set, the notebook object is shown and every five seconds it sends a random
 * line group from AutoTalk as an automatic bubble above it. Interacting hides NPC talk, hands the
 * notebook to the NoteBook window and clears canInteract, after which Update hides the object and
 * later interactions only show a prompt.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using DordeNex.MVCS;

public class NoteBookInteract : ItemInteract
{
    [Inject]
    public TalkWithNPCSignal TalkToNPC { get; set; }
    [Inject]
    public ForceHideNPCTalkSignal ForceHideTalk { get; set; }

    readonly System.Random rand = new System.Random();
    [SerializeField]
    public List<AutoTalkForNPC> AutoTalk = new List<AutoTalkForNPC>();
    public GameObject notebook;
	public float OffsetY;

	private float timer;

	protected override void interactItem()
    {
        if (canInteract)
        {
			ForceHideTalk.Dispatch();
            WindowsManager.WM.windowList["NoteBook"].GetComponent<NoteBookWindow>().GetNoteBook();
            canInteract = false;
        }
		else
		{
			WindowsManager.WM.windowList["FloatPrompt"].GetComponent<FloatPrompt>().Open("什么都没有");
		}

	}


	private void Update()
    {
        if (!canInteract && notebook.activeSelf)
            notebook.SetActive(false);
        else if (canInteract && !notebook.activeSelf)
            notebook.SetActive(true);


		if (canInteract)
		{
			timer += Time.deltaTime;
			if (timer > 5f)
			{
				timer = 0;

				// rand.Next(AutoTalk.Count) yields 0 to Count-1, so AutoTalk needs at least one
				// entry.
				string[] textGroup = AutoTalk[rand.Next(AutoTalk.Count)].TalkGroup.ToArray();

				TextDialogData data= new TextDialogData
				{
					follow = notebook,
					IsAuto = true,
					words = textGroup,
					OffsetY = OffsetY
				};

				TalkToNPC.Dispatch(data);

			}
		}
    }
}
