using UnityEngine.Events;
using UnityEngine;

/// <summary>
/// UnityEvent with a GameObject argument, subclassed to show in the Inspector.
/// </summary>
[System.Serializable]
public class GameObjectEvent : UnityEvent<GameObject>
{
}
