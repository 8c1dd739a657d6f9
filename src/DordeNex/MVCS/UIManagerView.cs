/*
 * Holds the text dialog object and message box view that the mediator drives.
 */
using UnityEngine;
using strange.extensions.mediation.impl;

namespace DordeNex.MVCS
{
    public class UIManagerView : EventView
    {
        public GameObject TextDialog;

        public MessageBoxView MsgBox;
    }
}
