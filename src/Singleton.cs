/*
 * Gives any class with a parameterless constructor one lazily created shared instance per closed
 * type T. The first read builds it under a lock with a second null check, so concurrent first
 * reads create it only once. The setter replaces the instance directly, without taking the lock.
 */
using System;

/**--------------------------------------------------------------------------------
 * Singleton.cs
 * @ Desc: 单态模式的泛型基类
 *-------------------------------------------------------------------------------*/


public class Singleton<T> : IDisposable where T : new()
{
    //全局锁
    private static readonly object sync = new object();

    // 单态实例
    private static T mInstance = default(T);

    // 受保护的默认构造函数
    protected Singleton()
    { }

    /// <summary> 本例单态类的实例 </summary>
    public static T Instance
    {
        get
        {
            if (mInstance == null)
            {
                lock (sync)
                {
                    if (mInstance == null)
                        mInstance = new T();
                }
            }

            return mInstance;
        }

        set
        {
            mInstance = value;
        }
    }

    public virtual void Dispose()
    {
        /* Do Nothing Here */
    }
}
