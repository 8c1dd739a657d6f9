/*
 * Passes Enter and Exit calls on to inspector-assigned UnityEvents and does nothing else.
 */
using UnityEngine;
using UnityEngine.Events;

public class MagicManager : MonoBehaviour
{
    public UnityEvent enterEvent;
    public UnityEvent exitEvent;

    public void Enter()
    {
        enterEvent?.Invoke();
    }

    public void Exit()
    {
        exitEvent?.Invoke();
    }
}
