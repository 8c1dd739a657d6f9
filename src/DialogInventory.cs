/*
 * Holds the DialogQueue entries that NoteBookDialog.Talk reads by index.
 */
using System.Collections.Generic;
using UnityEngine;

public class DialogInventory : MonoBehaviour
{
    public List<DialogQueue> dialogs;
}
