/*
 * Tool bar view holding a list of buttons; RegisterButtons attaches to each one a handler that
 * logs a message.
 */
using strange.extensions.mediation.impl;
using System.Collections.Generic;
using UnityEngine.UI;

public class ToolBarView : View
{
    public List<Button> BtnList;

    /// <summary>
    /// Each call adds another listener per button, so calling it twice makes each click log twice.
    /// </summary>
    public void RegisterButtons()
    {
        for (int i = 0; i < BtnList.Count; i++)
        {
            BtnList[i].onClick.AddListener(OnClick);
        }
    }

    void OnClick()
    {
        UnityEngine.Debug.Log("Clicked Btn");
    }
}
