/*
 * Keeps a single persistent Unity object whose frame callbacks are re-published as C# events, so
 * plain classes can hook Update, FixedUpdate, LateUpdate, pause, focus and quit without being
 * MonoBehaviours. GetInstance creates the object on first use and marks it to survive scene loads.
 * Besides the plain d_UpdateEvent, Update runs a table of timed actions, each fired when its own
 * interval has passed. Adds and removes are queued and applied at the end of Update, so the table
 * never changes while it is enumerated. Pause and focus changes merge into one throttled
 * d_OnApplicationPauseEvent, and quit and destroy merge into one d_ApplicationQuit.
 */
using System;
using System.Collections.Generic;
using System.Timers;
using UnityEngine;

namespace GallaVan
{
    /// <summary>
    /// 
    /// 该脚本用途：
    /// 定时检测的监控脚本
    /// updateEvent事件添加时，需要指定他的检测间隔时间，当时间到达时就调用这个事件
    /// 
    /// </summary>
    public class C_MonoMonitor : MonoBehaviour
    {
        /// <summary>
        /// Set only by GetInstance.
        /// </summary>
        static C_MonoMonitor instance;

        /// <summary>
        /// 获取单例，不存在时创建一个常驻的物体
        /// </summary>
        /// <returns></returns>
        public static C_MonoMonitor GetInstance()
        {
            if (instance == null)
            {
                GameObject go = new GameObject("C_MonoBehaviour.Monitor");
                DontDestroyOnLoad(go);
                instance = go.AddComponent<C_MonoMonitor>();
            }
            return instance;
        }

        public static MonoBehaviour mono
        {
            get
            {
                return GetInstance();
            }
        }

        /// <summary>
        /// 等待添加的事件列表
        /// </summary>
        Dictionary<Action, float> waitAddActionDic = new Dictionary<Action, float>();
 

        /// <summary>
        /// 等待移除的事件列表
        /// </summary>
        List<Action> waitRemoveActionList = new List<Action>();


        /// <summary>
        /// 存储各个事件的检测间隔
        /// </summary>
        Dictionary<Action, float> updateEventDic = new Dictionary<Action, float>();

        /// <summary>
        /// 存储各个事件的上次的检测事件
        /// </summary>
        Dictionary<Action, float> updateEventStartTimeDic = new Dictionary<Action, float>();

        /// <summary>
        /// Raised every frame before the timed actions; if a handler throws, the error is logged
        /// and the timed actions still run.
        /// </summary>
        public event Action d_UpdateEvent;
        void Update()
        {
            try
            {
                d_UpdateEvent?.Invoke();
            }
            catch (Exception e)
            {
                Debug.LogErrorFormat("错误__" + e.StackTrace);
            }

            var enu = updateEventDic.GetEnumerator();
            while (enu.MoveNext())
            {
                try
                {
                    // Strictly greater: with interval 0.5 and a last run at 10.0, the action fires
                    // on the first frame with Time.time above 10.5 and restarts its clock from
                    // that frame's time.
                    if (Time.time - updateEventStartTimeDic[enu.Current.Key] > enu.Current.Value)
                    {
                        // The clock is reset before the call, so an action that throws still waits
                        // a full interval before its next try.
                        updateEventStartTimeDic[enu.Current.Key] = Time.time;
                        enu.Current.Key.Invoke();
                    }
                }
                catch (Exception e)
                {
                    Debug.LogErrorFormat("错误___" + e.StackTrace);
                }
            }

            //当需要在updateEvent调用期间添加或者移除事件时
            //先添加在更新列表后进行，决定更新的方式

            //先删除
            if (waitRemoveActionList.Count > 0)
            {
                // Removals go first. Because S_UpdateEventAdd ignores actions still in the table,
                // removing and re-adding an active action before the next Update leaves it
                // removed.
                for (int i = 0; i < waitRemoveActionList.Count; i++)
                {
                    updateEventDic.Remove(waitRemoveActionList[i]);
                    updateEventStartTimeDic.Remove(waitRemoveActionList[i]);
                }
                waitRemoveActionList.Clear();
            }

            //然后加载
            if (waitAddActionDic.Count > 0)
            {
                var addEnu = waitAddActionDic.GetEnumerator();
                while (addEnu.MoveNext())
                {
                    Action key = addEnu.Current.Key;
                    float time = addEnu.Current.Value;
                    updateEventDic[key] = time;
                    // A newly added action starts its clock now, so its first call comes one
                    // interval later.
                    updateEventStartTimeDic[key] = Time.time;
                }
                waitAddActionDic.Clear();
            }
        }

        /// <summary>
        /// 添加 某个事件的同时 指定多长时间检测以下那个调用该事件
        /// </summary>
        /// <param name="internalTime"></param>
        /// <param name="updateEvent"></param>
        public void S_UpdateEventAdd(float internalTime, Action updateEvent)
        {
            // Keys compare by delegate equality, so an action is matched only by an equal
            // delegate. An action that is already active keeps its interval, and adding it again
            // does nothing; while an add is still pending, a second add replaces the queued
            // interval.
            if (!updateEventDic.ContainsKey(updateEvent))
            {
                waitAddActionDic[updateEvent] = internalTime;
            }
        }

        /// <summary>
        /// 移除 某个事件的调用
        /// </summary>
        /// <param name="updateEvent"></param>      
        public void S_UpdateEventRemove(Action updateEvent)
        {
            // This cancels a pending add, or queues removal of an active action, which may still
            // fire once more in the next Update before the removal is applied.
            waitAddActionDic.Remove(updateEvent);
            if (updateEventDic.ContainsKey(updateEvent))
            {
                waitRemoveActionList.Add(updateEvent);
            }
        }
 
        /// <summary>
        /// FixedUpdate()
        /// </summary>
        public event Action d_FixedUpdateEvent;

        void FixedUpdate()
        {
            d_FixedUpdateEvent?.Invoke();
        }

        /// <summary>
        /// LateUpdate()
        /// </summary>
        public event Action d_LateUpdateEvent;

        void LateUpdate()
        {
            d_LateUpdateEvent?.Invoke();
        }

        /// <summary>
        /// 
        /// 当app 被最小化 或者切换焦点
        /// 会触发：
        ///         AndroidJavaObject  currentActivity.Call("moveTaskToBack", true);
        /// 进入后台时触发该c#事件 __前提是触发了暂停
        /// IOS 最小化动作会触发暂停动作
        /// 安卓 app 交换焦点时会出发触发暂停动作
        /// 
        /// 是否进入后台，也就是说用户是否看不见游戏场景
        /// 只有进入后台（不可见），才调用pause变化事件
        /// 
        /// 
        /// 当调用访法是会触发这个事件
        /// AndroidJavaObject  currentActivity.Call("moveTaskToBack", true);
        /// </summary>
        public event Action<bool> d_OnApplicationPauseEvent;

        /// <summary>
        /// 暂停事件的类型
        /// </summary>
        const byte OnApplicationPauseEventType = 1;

        /// <summary>
        /// 焦点事件的类型
        /// </summary>
        const byte OnApplicationFocusEventType = 2;

        void OnApplicationPause(bool pause)
        {
            Debug.LogFormat("OnApplicationFocus(bool hasFocus) _____________暂停事件___________________"+ pause);
            S_OnApplicationPause(pause, OnApplicationPauseEventType);
        }

        void OnApplicationFocus(bool focus)
        {
            Debug.LogFormat("OnApplicationFocus(bool focus) _____________失去焦点事件___________________" + focus);
            // Losing focus is reported as pause = true, and regaining it as false.
            S_OnApplicationPause(!focus, OnApplicationFocusEventType);
        }

        void OnApplicationQuit()
        {
            S_ApplicationQuit();
        }

        /// <summary>
        /// 定时运作中，因为会频繁发生这两个事件
        /// 所以把这个事件放进来，而不是OnApplicationPause、OnApplicationFocus
        /// </summary>
        /// <param name="pause"></param>
        void S_OnApplicationPause(bool pause, byte eventType)
        {
            //在一秒内只允许运行一次
            if (eventTypeDic.ContainsKey(eventType) && eventTypeDic[eventType] > Time.realtimeSinceStartup - 1)
            {
                // Each event type is throttled separately against real time, which ignores time
                // scale. A pause at 12.3 s blocks further pause reports until 13.3 s, but a focus
                // change at 12.5 s still passes.
                return;
            }
            eventTypeDic[eventType] = Time.realtimeSinceStartup;

            d_OnApplicationPauseEvent?.Invoke(pause);
        }



        /// <summary>
        /// 类型不同的暂停事件
        /// </summary>
        Dictionary<byte, float> eventTypeDic = new Dictionary<byte, float>();


        /// <summary>
        /// Destroying this object also reports a quit.
        /// </summary>
        void OnDestroy()
        {
            S_ApplicationQuit();
        }

        public event Action d_ApplicationQuit;
        /// <summary>
        /// 监测是否退出程序
        /// </summary>
        void S_ApplicationQuit()
        {
            // A second call within 0.2 s of Time.time is dropped, so OnApplicationQuit followed by
            // OnDestroy raises the event once. Because the field starts at 0, a call in the first
            // 0.2 s after startup is also dropped.
            if (lastApplicationQuitTime + 0.2 > Time.time)
            {
                return;
            }
            lastApplicationQuitTime = Time.time;
            d_ApplicationQuit?.Invoke();
        }
        float lastApplicationQuitTime;
    }
}
