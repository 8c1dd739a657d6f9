/*
 * Gives a MonoBehaviour type one lazily resolved instance. The first read of Instance adopts an
 * active object of that type from the scene. If none exists, it creates a new GameObject carrying
 * the component. Release destroys the instance, and after Quit every read returns null.
 */
using UnityEngine;

/// <summary>
/// 游戏物体单例类
/// </summary>
public class Singleton<TInstance> : MonoBehaviour
where TInstance : Singleton<TInstance>
{
    private static readonly object _lock = new object();

    private static TInstance _instance;

    private static bool _isQuit = false;
    public static TInstance Instance
    {
        get
        {
            // Once Quit has run, Instance stays null and no new object is created.
            if (_isQuit)
                return default(TInstance);

            //仅仅从活跃物体里搜一下
            if (_instance == null)
            {
                var res = (TInstance)FindObjectOfType(typeof(TInstance));
                if (res != null)
                {
                    lock (_lock)
                    {
                        // The second null check inside the lock stops two callers from assigning
                        // different instances.
                        if (_instance == null) _instance = res;
                    }
                }
            }
            if (_instance == null)
            {
                lock (_lock)
                {
                    if (_instance == null)
                        _instance = new GameObject(typeof(TInstance).ToString()).AddComponent(typeof(TInstance)) as TInstance;
                }
            }
            return _instance;
        }
    }

    public virtual void Awake() //让子类重写awake时，不需要用base.awake();
    {
    }

    public static void Release()
    {
        if (_instance != null)
        {
            Destroy(_instance.gameObject);
            _instance = default(TInstance);
        }
    }

    protected virtual void Quit()
    {
        Release();
        _isQuit = true;
    }
}
