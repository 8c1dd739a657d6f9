/*
 * Generic lazy singleton. The first read of Instance creates one T with its parameterless
 * constructor under a lock, and later reads return that same object. Static fields exist per
 * closed generic type, so each manager has its own instance and its own lock.
 */
using System;
using UnityEngine;
using Object = UnityEngine.Object;

namespace DordeNex.Manager
{
    public class BaseManager<T> where T : BaseManager<T>, new()
    {
        private static readonly object _lock = new object();

        private static T _instance;

        public static T Instance
        {
            get
            {
                if (_instance == null)
                {
                    lock (_lock)
                    {
                        if (_instance == null)
                        {
                            _instance = new T();
                        }
                    }
                }

                return _instance;
            }
        }
    }
}
