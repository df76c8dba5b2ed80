/*
 * Holds an optional reference to a T without keeping it alive; Obj yields null before Set, after
 * Null, or once the target has been collected.
 */
using System;

namespace Framework.Common
{
    public struct WeakRef<T> where T : class
    {
        System.WeakReference _reference;

        public T Obj
        {
            get
            {
                return _reference != null && _reference.IsAlive ? (T)_reference.Target : null;
            }
        }

        public void Set(T reference)
        {
            _reference = new System.WeakReference(reference);
        }

        public void Null()
        {
            _reference = null;
        }
    }

}
