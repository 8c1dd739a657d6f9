/*
 * Empty MonoBehaviour with no members; it only marks the object it is attached to.
 */
using UnityEngine;

public class MagicRecipient_item : MonoBehaviour
{
}
