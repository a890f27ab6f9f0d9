/*
 * Tracks whether a pooled item is free: OnInit marks it in use and OnRecycle frees it.
 */
using UnityEngine;


public class ReuseItem
{
    private bool _isFree = true;
    public bool IsFree
    {
        get { return _isFree; }
        private set { _isFree = value; }
    }

    public virtual void OnInit()
    {
        _isFree = false;
    }
    public virtual void OnRecycle()
    {
        _isFree = true;
    }
}
