/*
 * Gives each subclass T one shared instance. Instance falls back to a scene search when none is
 * stored. Awake registers the first object and destroys the component on any later duplicate.
 */
using UnityEngine;

public class SingletonMonoBehaviour<T> : MonoBehaviour where T : SingletonMonoBehaviour<T>
{
    protected static T instance;

    public static T Instance
    {
        get
        {
            if (instance == null)
            {
                instance = (T)FindObjectOfType(typeof(T));
            }

            return instance;
        }
    }

    protected void Awake()
    {
        CheckInstance();
    }

    protected bool CheckInstance()
    {
        if (instance == null)
        {
            instance = (T)this;
            return true;
        }
        else if (Instance == this)
        {
            return true;
        }

        // Only the duplicate component is destroyed, not its GameObject.
        Destroy(this);
        return false;
    }
}
