using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DragonBones;

public class ImprintWitch : MonoBehaviour
{
	private UnityArmatureComponent armature;
    public Vector3 showPos;
    public Vector3 hidePos;
    
    // Start is called before the first frame update
    void Start()
    {
		armature = GetComponent<UnityArmatureComponent>();
    }

    /// <summary>
    /// Moves the witch to showPos for 3 seconds and plays "play" twice.
    /// </summary>
    public void Imprint(){
        StopCoroutine("StopIE");
        StartCoroutine("StopIE");
        armature.animation.Play("play", 2);
    }

    IEnumerator StopIE(){
        transform.position = showPos;
        yield return new WaitForSeconds(3);
        // A new call restarts the timer, so she hides 3 seconds after the last one.
        transform.position = hidePos;
    }

    public void Hide(){
        transform.position = hidePos;
    }
}
