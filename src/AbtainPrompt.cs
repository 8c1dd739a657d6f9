/*
 * Plays an item-obtained prompt. SetPara fills in the text, the item sprite, and optionally the
 * background and the destination. Opening the window runs Init and then OpenIE, which waits time1,
 * flies the item to targetPos while scaling it to targetScale, fades out everything, and finally
 * recycles the window through WM.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 获取道具的提示
/// </summary>
public class AbtainPrompt : WindowBase
{
    public Transform targetPos;     // 终点位置（UI_Info）
    public AnimationCurve curve;
    public Sprite itemSprite;
    public Image backImage;
    public Image frontImage;
    public Text promptText;

    public Vector3 targetScale = new Vector3(0.7f, 0.7f, 0.7f);
    public float time1 = 1;
    public float time2 = 0.5f;
    public float time3 = 0.1f;


    /// <summary>
    /// 初始化UI状态
    /// </summary>
    private void Init()
    {
        // Resets what a previous run moved or faded: the item returns to the prompt's position at
        // unit scale and full opacity, the background to half-transparent black, and the text to
        // opaque.
        frontImage.transform.position = transform.position;
        frontImage.transform.localScale = Vector3.one;
        frontImage.color = new Color(1, 1, 1, 1);
        backImage.color = new Color(0, 0, 0, 0.5f);
        promptText.color = new Color(promptText.color.r, promptText.color.g, promptText.color.b, 1);
    }

    protected override void Switch(bool toOpen)
    {
        if (toOpen)
        {
            Init();
            StartCoroutine(OpenIE());
        }
    }

    /// <summary>
    /// 初始化参数
    /// </summary>
    /// <param name="prompt">提示语</param>
    /// <param name="frontImage">道具的sprite</param>
    /// <param name="xScale">前景的x的方向大小</param>
    /// <param name="targetPos">终点位置</param>
    /// <param name="backImage">背景（可选）</param>
    public void SetPara(string prompt, Sprite frontImage, float xScale = 1, Transform targetPos = null, Sprite backImage = null)
    {
        promptText.text = prompt;
        this.frontImage.sprite = frontImage;
        this.frontImage.transform.localScale = new Vector3(xScale, 1, 1);
        // A null background or destination keeps whatever was set earlier, including the
        // inspector's targetPos.
        if (backImage != null)
        {
            this.backImage.sprite = backImage;
        }
        if (targetPos != null)
        {
            this.targetPos = targetPos;
        }
    }

	private IEnumerator OpenIE()
    {
        yield return new WaitForSeconds(time1);
        Vector3 diff = targetPos.position - transform.position;
        Vector3 initPos = transform.position;
        Vector3 initScale = frontImage.transform.localScale;
        Vector3 diffSca = targetScale - initScale;
        float t = 0;
        while (t < time2)
        {
            JoystickMgr.Instance.ctrlAllow = false;
            t += Time.deltaTime;
            frontImage.transform.position = initPos + curve.Evaluate(t / time2, diff);
            frontImage.transform.localScale = initScale + curve.Evaluate(t / time2, diffSca);
            // Background and text alpha fall linearly from 1 to 0 over time3; with time3 = 0.1, at
            // t = 0.05 the alpha is 0.5.
            if (t < time3)
            {
                backImage.color = new Color(backImage.color.r, backImage.color.g, backImage.color.b, (time3 - t) / time3);
                promptText.color = new Color(promptText.color.r, promptText.color.g, promptText.color.b, (time3 - t) / time3);
            }
            else if (transform.parent != WM.residentFolder.transform)
            {
                // After time3 the prompt is moved under the resident folder, and the parent check
                // keeps this from repeating every frame.
                transform.SetParent(WM.residentFolder.transform);
                JoystickMgr.Instance.ctrlAllow = true;
            }
            JoystickMgr.Instance.ctrlAllow = true;
            yield return 0;
        }
        // The last frame can overshoot time2, so position and scale are snapped to their exact end
        // values.
        frontImage.transform.position = targetPos.position;
        frontImage.transform.localScale = targetScale;
        t = 0;
        while (t < time3)
        {
            t += Time.deltaTime;
            frontImage.color = new Color(frontImage.color.r, frontImage.color.g, frontImage.color.b, (time3 - t) / time3);
            yield return 0;
        }
        // Alpha is restored to 1 so the next open starts with a visible item.
        frontImage.color = new Color(frontImage.color.r, frontImage.color.g, frontImage.color.b, 1);
        WM.RecycleTheWindow(this);
        open = false;
    }
}
