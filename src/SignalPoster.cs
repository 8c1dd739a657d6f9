/*
 * Named signal hub. The first instance becomes SP. AddSignal registers a name with a no-op
 * delegate, AddListener chains callbacks onto it, and Dispatch invokes every listener for a name
 * or logs a warning if the name was never registered.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class SignalPoster : MonoBehaviour
{
    public Dictionary<string, UnityAction> signalList;
    public UnityAction x;
    public static SignalPoster SP { get; private set; }

    private void Awake()
    {
        if (SP == null)
        {
            SP = this;
        }
    }

    public void Dispatch(string signalName)
    {
        if (signalList == null || !signalList.ContainsKey(signalName))
        {
            Debug.LogWarning("signal:" + signalName + "  not found");
            return;
        }

        signalList[signalName].Invoke();
    }

    public void AddSignal(string signalName)
    {
        // Starting from a no-op keeps the stored delegate non-null, so Dispatch can invoke a
        // signal that has no listeners.
        void empty() { }
        if (signalList == null)
        {
            signalList = new Dictionary<string, UnityAction>();
        }
        // Registering an existing name is ignored, so its listeners are kept.
        if (signalList.ContainsKey(signalName))
        {
            return;
        }
        signalList.Add(signalName, empty);
    }

    public void AddListener(string signalName, UnityAction func)
    {
        if (signalList == null || !signalList.ContainsKey(signalName))
        {
            AddSignal(signalName);
        }
        // += combines delegates, so adding the same function twice makes it run twice per
        // dispatch.
        signalList[signalName] += func;
    }
}

public interface ISignalReciver
{
    void SignalRecive();
}
