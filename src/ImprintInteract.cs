/*
 * Tracks whether the player stands in its trigger and, on each "TimeImprint" signal from
 * SignalPoster, makes the linked witch play her imprint only while the player is inside. Init
 * hides her.
 */
using UnityEngine;
using UnityEngine.Events;

public class ImprintInteract : InteractBase
{
    public ImprintWitch witch;


    private void OnTriggerEnter2D(Collider2D other) {
        //判断是主角
        if(other.tag == "Player"){
            Debug.Log("Enter Trigger:"+this.transform.name);
            isInArea = true;
        }
    }

    private void OnTriggerExit2D(Collider2D other) {
        if(other.tag == "Player"){
            Debug.Log("Exit Trigger:"+this.transform.name);
            isInArea = false;
        }
    }

    protected override void Start()
    {
        base.Start();
        //监听计时印记
        SignalPoster.SP.AddListener("TimeImprint", OnTimeImprint);
    }

    public void OnTimeImprint(){
        if(isInArea){
            witch.Imprint();
        }
    } 

    public void Init(){
        witch.Hide();
    }
}
