/*
 * A full-screen image fade for moving the player. Transition stores the destination and runs
 * TransIE. TransIE blocks window input, fades the image in over duration seconds, teleports the
 * player while the screen is fully covered, fades the image out and restores input.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class RoomTransitionMask : MonoBehaviour
{
    public float duration = 1.5f;

    private Image image;
    public Transform dest;
    // Start is called before the first frame update
    void Start()
    {
        image = GetComponent<Image>();
    }

    public void Transition(Transform destination)
    {
        dest = destination;
        StartCoroutine(TransIE());
    }

    IEnumerator TransIE()
    {
        WindowsManager.WM.ctrlAllow = false;
        float t = 0;
        while (t < duration)
        {
            t += Time.deltaTime;
            // Alpha is t / duration. With duration 1.5, the alpha at t = 0.75 is 0.5.
            image.color = new Color(image.color.r, image.color.g, image.color.b,
            t / duration);
            yield return 0;
        }
        t = 0;
        PlayerCtrl.Instance.transform.position = dest.position;
        while (t < duration)
        {
            t += Time.deltaTime;
            image.color = new Color(image.color.r, image.color.g, image.color.b,
            1 - t / duration);
            yield return 0;
        }
        // Sets alpha to exactly 0, because the last frame's step can overshoot below zero.
        image.color = new Color(image.color.r, image.color.g, image.color.b,
            0);

        WindowsManager.WM.ctrlAllow = true;

    }
}
