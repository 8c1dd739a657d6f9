/*
 * A room with one door that moves. A game reset puts it in state 1: the door sits at a random
 * point from doorPos_1, belongs to room 8 and leads to room 2's first door. At timer minutes 2 and
 * 3 the door moves to a random point from doorPos_2, belongs to the room that point is parented
 * under, and leads to exit. Each move plays one armature animation at the old spot and another at
 * the new spot.
 */
using System.Collections.Generic;
using DragonBones;
using DordeNex.Manager;
using UnityEngine;

public class StrangeRoom : RoomBase
{
    public DoorInteract door;
    public DoorInteract exit;
    public UnityArmatureComponent armature1, armature2;
    public List<Transform> doorPos_1, doorPos_2;

    protected override void Start()
    {
        base.Start();
        Singleton<TimeManager>.Instance.UpdateMinSignal.AddListener(MoveDoor);
    }

    public override void Init()
    {
        base.Init();
    }

    public override void GameInit()
    {
        base.GameInit();
        State1();
    }

    public void ChangeDoor(Transform pos, DoorInteract dest)
    {
        // The first animation is placed before the door moves, so it marks the old position.
        armature1.transform.position = door.transform.position;
        armature1.animation.Play("Sprite", 1);
        door.transform.position = pos.position;
        door.transform.localScale = pos.localScale;
        door.target = dest;
        armature2.transform.position = door.transform.position;
        armature2.animation.Play("Sprite", 1);
    }

    public void State1()
    {
        door.curRoom = RoomMgr.Instance.rooms[8];
        int pos_index = UnityEngine.Random.Range(0, doorPos_1.Count);
        ChangeDoor(doorPos_1[pos_index], RoomMgr.Instance.rooms[2].doorList[0]);
    }

    public void State2()
    {
        int pos_index = UnityEngine.Random.Range(0, doorPos_2.Count);
        door.curRoom = doorPos_2[pos_index].parent.GetComponent<RoomBase>();
        exit.curRoom = this;
        print(door.curRoom);
        ChangeDoor(doorPos_2[pos_index], exit);
    }

    public void MoveDoor(int min)
    {
        if (min == 2 || min == 3)
        {
            // Each of the two minutes draws a new random point.
            State2();
        }
    }
}
