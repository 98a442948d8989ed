using UnityEngine.Events;

/// <summary>
/// UnityEvent with a bool argument, subclassed to show in the Inspector.
/// </summary>
[System.Serializable]
public class BoolEvent : UnityEvent<bool>
{
}
