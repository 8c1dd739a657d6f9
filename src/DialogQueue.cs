/*
 * Editor-created asset holding a dialogue's id and its lines of text.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "new dialogue", menuName = "Games/Dialog")]//Games好像只随便类名随便就行，但是开头字母最好相同
public class DialogQueue : ScriptableObject
{
  public int dialogID;
  public List<string> textQueue;
}
