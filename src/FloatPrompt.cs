/*
 * Floating text prompt that drifts from its starting anchored position to tarPos while fading out,
 * then closes itself.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 获取物品后，浮动消失的提示
/// </summary>
public class FloatPrompt : WindowBase
{
    private Image image;
    private Text text;

    public Vector2 initPos;
    public Vector2 tarPos;
    public float time;

    private Coroutine cor;

    private RectTransform rect;

    private void Awake()
    {
        image = GetComponent<Image>();
        text = GetComponentInChildren<Text>();
        rect = GetComponent<RectTransform>();
        // The inspector value of initPos is overwritten by the placed position, so each float
        // starts where the prompt sits in the layout.
        initPos = GetComponent<RectTransform>().anchoredPosition;
    }

    protected override void Switch(bool toOpen)
    {
        base.Switch(toOpen);
        if (toOpen)
        {
            cor = StartCoroutine(FloatIE());
        }
    }

    public void Open(string str)
    {
        text.text = str;
        // A prompt still floating is stopped and marked closed before base.Open, so new text
        // starts a fresh FloatIE from initPos.
        if (open && cor != null)
        {
            open = false;
            StopCoroutine(cor);
        }
        base.Open(false);
    }

    private IEnumerator FloatIE()
    {
        float t = 0f;
        Vector2 diff = tarPos - initPos;
        while (t < time)
        {
            t += Time.deltaTime;
            // Position and alpha are linear in t; with time = 2, at t = 1 the prompt is halfway to
            // tarPos and at alpha 0.5.
            rect.anchoredPosition = diff * t / time + initPos;
            image.color = new Color(image.color.r, image.color.g, image.color.b, 1 - t / time);
            text.color = new Color(text.color.r, text.color.g, text.color.b, 1 - t / time);
            yield return 0;
        }
        Close(false);
        // Clearing cor keeps a later Open from stopping a finished coroutine.
        cor = null;
    }
}
