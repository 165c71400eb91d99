using UnityEngine;

namespace JUnityTools
{
    /// <summary>
    /// The one T of the whole game: kept across scenes, made on first use when there is none; a
    /// second one destroys itself.
    /// </summary>
    public class SingletonInProject<T> : MonoBehaviour where T : SingletonInProject<T>
    {
        private static T instance;

        public static T Instance
        {
            get
            {
                if (instance == null)
                {
                    new GameObject(typeof(T).Name).AddComponent<T>();
                }
                return instance;
            }
        }

        private void Awake()
        {
            if (instance != null && instance != this)
            {
                Destroy(gameObject);
                return;
            }

            instance = (T)this;
            DontDestroyOnLoad(gameObject);
            Init();
        }

        protected virtual void Init()
        {
        }
    }
}
