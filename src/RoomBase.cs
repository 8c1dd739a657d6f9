/*
 * Base behaviour for a room. It links its doors and pickups back to itself, resets all of them on
 * a game reset, and triggers an entry dialogue when entered. Each frame it shows or hides its
 * sight-only objects to match RoomMgr's Sight buff, so mgr must be set by RoomMgr before the first
 * Update. RoomMgr calls GameInit on a reset, and Init and End as rooms are entered and left.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RoomBase : MonoBehaviour
{
    public string roomName;
    /// <summary>
    /// RoomMgr.ChangeRoom compares this with a rooms index, so it must equal this room's position
    /// in RoomMgr.rooms.
    /// </summary>
    public int id;
    public bool isActive;
    [HideInInspector]
    public RoomMgr mgr;
    public List<DoorInteract> doorList;
    /// <summary>
    /// Objects that are visible only while the Sight buff is on.
    /// </summary>
    public List<GameObject> sightGOList;
    public List<ItemInteract> abtainList;
    public List<NPCInteract> npcList;
    public List<ImprintInteract> imprintList;
    void ShowTheHide()
    {
        if (sightGOList == null) return;
        for (int i = 0; i < sightGOList.Count; i++)
        {
            // Hidden objects track the Sight buff every frame.
            if (mgr.buffList[(int)RoomMgr.BuffType.Sight] && !sightGOList[i].activeSelf)
            {
                sightGOList[i].SetActive(true);
            }
            else if (!mgr.buffList[(int)RoomMgr.BuffType.Sight] && sightGOList[i].activeSelf)
            {
                sightGOList[i].SetActive(false);
            }
        }
    }

    protected virtual void Start()
    {
        // Doors and pickups get their room reference at start; GameInit sets the door links again.
        for (int i = 0; i < doorList.Count; i++)
            doorList[i].curRoom = this;
        for (int i = 0; i < abtainList.Count; i++)
            abtainList[i].room = this;
    }

    public virtual void Init()
    {
        isActive = true;
        RoomMgr.Instance.curRoom = this;
        // TalkIE clears the dialog at once and fires the entry trigger two seconds later.
        StartCoroutine(TalkIE());
    }

    IEnumerator TalkIE()
    {
        WindowsManager.WM.windowList["Dialog"].GetComponent<NoteBookDialog>().ClearTalk();
        yield return new WaitForSeconds(2);
        // The room's id is passed as the trigger argument.
        Talker.Instance.SetTrigger(TalkTrigger.IntoRoomFirst, id);
    }

    public virtual void End()
    {
        isActive = false;
        WindowsManager.WM.windowList["Dialog"].GetComponent<NoteBookDialog>().ClearTalk();
    }

    public virtual void GameInit()
    {
        // Interaction flags and door states are reset before any of the Init calls below run.
        for (int i = 0; i < abtainList.Count; i++)
        {
            if (abtainList[i] == null)
                print(name);
            abtainList[i].canInteract = true;
        }

        for (int i = 0; i < doorList.Count; i++)
        {
            doorList[i].curRoom = this;
            HidingDoorInteract hidingDoor = doorList[i].GetComponent<HidingDoorInteract>();
            if (hidingDoor != null)
            {
                // Hidden doors go back to hidden, and locked doors go back to locked.
                hidingDoor.showTheDoor = false;
            }
            LockedDoor lockedDoor = doorList[i].GetComponent<LockedDoor>();
            if (lockedDoor != null)
            {
                lockedDoor.isLock = true;
            }
        }

        for (int i = 0; i < abtainList.Count; i++)
            abtainList[i].Init();

        for (int i = 0; i < doorList.Count; i++)
            doorList[i].Init();

        for (int i = 0; i < imprintList.Count; i++)
        {
            imprintList[i].Init();
        }

        for (int i = 0; i < npcList.Count; i++)
        {
            npcList[i].Init();
        }

        // Sight objects start hidden; ShowTheHide reveals them once the buff is on.
        for (int i = 0; i < sightGOList.Count; i++)
        {
            sightGOList[i].SetActive(false);
        }
    }

    protected virtual void Update()
    {
        ShowTheHide();
    }

    public virtual void ChangeRoom()
    {

    }
}
