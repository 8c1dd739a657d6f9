/*
 * Progress bar whose first child Image shows a fill amount from 0 to 1.
 */
using UnityEngine;
using UnityEngine.UI;

public class ProcessBar : WorldUIBase
{

  [HideInInspector]
  Image filled;

  protected void Awake()
  {
    filled = transform.GetChild(0).GetComponent<Image>();
  }

  public void UpdateAmount(float value)
  {
    filled.fillAmount = value;
  }
}
