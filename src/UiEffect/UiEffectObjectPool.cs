using System.Collections.Generic;
using UnityEngine.Events;

namespace UiEffect
{
    /// <summary>
    /// Reuses released objects: Get pops one (or makes a new one when none is free), Release
    /// pushes it back. The callbacks run on each hand-out and hand-back.
    /// </summary>
    public class UiEffectObjectPool<T> where T : new()
    {
        private readonly Stack<T> stack = new Stack<T>();
        private readonly UnityAction<T> actionOnGet;
        private readonly UnityAction<T> actionOnRelease;

        public UiEffectObjectPool(UnityAction<T> actionOnGet, UnityAction<T> actionOnRelease)
        {
            this.actionOnGet = actionOnGet;
            this.actionOnRelease = actionOnRelease;
        }

        public T Get()
        {
            T element = stack.Count == 0 ? new T() : stack.Pop();
            if (actionOnGet != null)
            {
                actionOnGet(element);
            }
            return element;
        }

        public void Release(T element)
        {
            if (actionOnRelease != null)
            {
                actionOnRelease(element);
            }
            stack.Push(element);
        }
    }
}
