/*
 * A fixed-size ring buffer for one producer thread and one consumer thread. head and tail only
 * grow, and a slot is the index modulo capacity, so with capacity 64 a tail of 65 writes slot 1.
 * Count is tail minus head. Enqueue stores the item before advancing tail, and Dequeue reads the
 * item before advancing head.
 */
using System.Threading;
/// <summary>
/// 单生产者单消费者线程安全队列
/// 
/// 该队列为单生产者单消费者线程安全队列，特点：1、无锁 2、容量固定，队列满时生产者线程休眠等待消费
/// 
/// 原理：Enqueue与Dequeue两个函数执行各自线程，队列尾只由生产者修改，队列头只由消费者修改
/// </summary> 
/// <typeparam name="T"></typeparam>
public class LockFreeQueue<T>
{
    /// <summary>  
    /// 队列长度  
    /// </summary>  
    public int Count { get { return this.tail - this.head; } }
    /// <summary>  
    /// 队列头  
    /// </summary>  
    public int head;
    /// <summary>  
    /// 队列尾  
    /// </summary>  
    public int tail;
    /// <summary>  
    /// 对象数组  
    /// </summary>  
    public T[] items;
    /// <summary>
    /// 数列长度
    /// </summary>
    private int capacity;
    /// <summary>  
    /// 构造函数  
    /// </summary>  
    public LockFreeQueue()
        : this(64)
    {
    }
    /// <summary>  
    /// 构造函数  
    /// </summary>  
    /// <param name="count">初始试的队列长度</param>  
    public LockFreeQueue(int count)
    {
        //创建数组  
        items = new T[count];
        //初始化队列头与尾  
        tail = head = 0;
        // Capacity is fixed; the array never grows.
        capacity = count;
    }
    /// <summary>  
    /// 是否为空  
    /// </summary>  
    /// <returns>是否为空：true 是 （队列无数据）</returns>  
    public bool IsEmpty()
    {
        // Dequeue returns default(T) when this is true, which callers cannot tell apart from a
        // stored default value.
        return this.head == Volatile.Read(ref this.tail);
    }
    public void Clear()
    {
        this.head = this.tail = 0;
    }
    private bool IsFull()
    {
        // Full once tail has run a whole capacity ahead of head.
        return this.tail - Volatile.Read(ref this.head) >= capacity;
    }
    /// <summary>  
    /// 入列  
    /// </summary>  
    /// <param name="item">入列对象</param>  
    public void Enqueue(T item)
    {
        // When the queue is full, the producer sleeps in 1 ms steps until the consumer frees a
        // slot, so Enqueue never drops an item.
        while (IsFull())
        {
            //线程休眠等主线程消费
            Thread.Sleep(1);
        }

        //确定当前尾巴要添加到数组的位置  
        int p = this.tail % capacity;

        //给数组的对应的位赋值  
        this.items[p] = item;

        //队列长度加1  
        Volatile.Write(ref this.tail, this.tail + 1);
    }
    /// <summary>  
    /// 出列  
    /// </summary>  
    /// <returns>出列对象</returns>  
    public T Dequeue()
    {
        //如果当前为空，直接返回默认值  
        if (this.IsEmpty())
            return default(T);
        //确定当前头指向数组的位置  
        int p = this.head % capacity;
        //获取当前头位置的值  
        T result = this.items[p];
        //当前队列头加1表示弹出一个值  
        Volatile.Write(ref this.head, this.head + 1);
        return result;
    }
}
