/*
 * Base for the player's forms; PlayerCtrl calls UpdateForm every frame and DeadAnim on death, and
 * subclasses fill them in.
 */
using UnityEngine;
using DragonBones;


public class PlayerBase : MonoBehaviour
{
    [HideInInspector]
    public AnimationQueue animationQueue;
    public PlayerCtrl player;
    /// <summary>
    /// Multiplied by PlayerCtrl.speed in ChangeForm to give this form's movement speed.
    /// </summary>
    public float moveSpeedRate;
    public Vector3 offset;
    public Form type;

    [HideInInspector]
    public UnityArmatureComponent armature;

    protected virtual void Start()
    {
        armature = GetComponent<UnityArmatureComponent>();
        animationQueue = new AnimationQueue(armature);
    }

    public virtual void EnterForm()
    {
    }
    public virtual void UpdateForm()
    {
    }

    public virtual void DeadAnim()
    {
        
    }
}
