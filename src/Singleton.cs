/*
 * Gives each subclass a static Instance that Awake sets to the most recently awakened component;
 * it is null until then.
 */
using UnityEngine;

public abstract class Singleton<T>:MonoBehaviour where T:MonoBehaviour
{
    static T m_instance;

    protected Singleton()
    { 
    }

    public static T Instance
    {
        get { return m_instance; }
    }

    protected virtual void Awake()
    {
        m_instance = this as T;
    }

}
