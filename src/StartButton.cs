/*
 * Title-screen scripts: BtnManager starts the title music and loads the BGM audio resources.
 * StartButton pulses its text colour between color1 and color2, picks the next scene by whether a
 * save file exists, and can quit the application.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using DordeNex.MVCS;

public class BtnManager : MonoBehaviour
{
    public GameObject BtnContinueGame;
    private void Start()
    {
        Singleton<DordeNex.Manager.AudioManager>.Instance.PlayBGM("启动界面", 1f, true);

        DordeNex.Manager.BaseManager<DordeNex.Manager.ResourceManager>.Instance.LoadAudio(DordeNex.Manager.AudioType.BGM, "BGM");

    }
}

public class StartButton : MonoBehaviour
{
    public bool isNewGame;
    public string nextSceneName;

    public Text text;

    public Color color1, color2;

    private void Start()
    {
        text = GetComponentInChildren<Text>();
        StartCoroutine(StartIE());
    }

    IEnumerator StartIE()
    {
        // centre plus or minus diff spans the two colours, so sin(t) of -1 gives color1 and 1
        // gives color2.
        Color center = (color1 + color2) / 2;
        Color diff = (color2 - color1) / 2;
        float t = 0;

        while (true)
        {
            // t grows by pi times rate per second, so one full cycle takes 2/rate seconds; a rate
            // of 1 gives 2 seconds.
            t += Time.deltaTime * Mathf.PI * rate;
            text.color = center + Mathf.Sin(t) * diff;
            yield return 0;
        }
    }

    public float rate = 1;

    public void OnClick()
    {

        // A save.bin in persistentDataPath leads to RoomMap, and its absence leads to Interview.
        if (System.IO.File.Exists(Application.persistentDataPath + "/save.bin"))
        {
            SceneManager.LoadScene("RoomMap");
        }
        else
        {
            SceneManager.LoadScene("Interview");
        }

    }

    public void QuitGame()
    {
        Application.Quit();
    }
}
