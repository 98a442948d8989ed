using UnityEngine.Events;

/// <summary>
/// UnityEvent with an int argument, subclassed to show in the Inspector.
/// </summary>
[System.Serializable]
public class IntEvent : UnityEvent<int>
{
}
