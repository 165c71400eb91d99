using UnityEngine;

namespace JUnityTools
{
    /// <summary>
    /// The one T of the current scene, set when it wakes.
    /// </summary>
    public class SingletonInScene<T> : MonoBehaviour where T : SingletonInScene<T>
    {
        public static T Instance { get; private set; }

        private void Awake()
        {
            Instance = (T)this;
            Init();
        }

        protected virtual void Init()
        {
        }
    }
}
