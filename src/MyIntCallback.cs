/*
 * Inspector-assignable event carrying an int and a GameObject.
 */
using UnityEngine.Events;
using UnityEngine;

[System.Serializable]
public class MyIntCallback : UnityEvent<int,GameObject>
{
}
