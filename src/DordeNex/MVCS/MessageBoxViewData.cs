/*
 * Payload carried by ShowMessageBoxSignal: a button layout type, description text, a centering
 * flag and two parameterless callbacks. The callbacks stay null unless the sender sets them.
 */
using System;
using DordeNex.Data;
using DordeNex.Manager;
using strange.extensions.mediation.impl;
using UnityEngine;
using UnityEngine.UI;
namespace DordeNex.MVCS
{
    public class MessageBoxViewData
    {
        public MessageBoxType type ;
        public String Desc;
        public ConfirmCall OnConfirm;
        public CancelCall OnCancel;
        public bool isCenter;
        
        public delegate void ConfirmCall();
        public delegate void CancelCall();

    }

    public enum MessageBoxType
    {
        SingleBtn,
        DoubleBtn,
    }
}
