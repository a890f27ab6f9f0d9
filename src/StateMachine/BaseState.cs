/*
 * Base for a nested state machine where each state may own named child states and have one current
 * child. The constructor calls the virtual init, which takes children from initSubState, stamps
 * each with its key as its type and makes this state their manager. changeState climbs to the top
 * state with no manager and switches that state's child. changeChildState exits the old child and
 * enters the new one with its arguments. onUpdate passes down through the current children.
 */
using System;

using System.Collections;               // 用到了Hashtable
using System.Collections.Generic;       // 用到List
using UnityEngine;


namespace StateMachine
{
    public abstract class BaseState
    {

        protected string mType;
        protected BaseState mStateMgr;
        public string name;
        protected BaseState mCurrectState;

        protected IDictionary<string, BaseState> mChildStates = new Dictionary<string, BaseState>();
        protected Hashtable mArgs;

        public BaseState()
        {
            // init is virtual and runs from the base constructor, so overrides execute before the
            // derived constructor body.
            init();
        }

        public string getType()
        {
            return mType;
        }

        public void setType(string type)
        {
            mType = type;
        }

        public BaseState getStateMgr()
        {
            return mStateMgr;
        }

        public void setStateMgr(BaseState mgr)
        {
            mStateMgr = mgr;
        }

        // 初始化状态
        protected virtual void init()
        {
            IDictionary<string, BaseState> subStates = initSubState();
            if (subStates != null)
            {
                mChildStates = subStates;
                foreach (KeyValuePair<string, BaseState> item in mChildStates)
                {
                    item.Value.setType(item.Key);
                    item.Value.setStateMgr(this);
                }
            }
        }

        // 初始化子状态，如果没有子状态，设置为null
        protected virtual IDictionary<string, BaseState> initSubState()
        {
            return null;
        }


        protected virtual void onEnter(Hashtable args = null)
        {
            mArgs = args;
        }

        public virtual void onUpdate()
        {
            if (mCurrectState != null)
            {
                mCurrectState.onUpdate();
            }
        }
        public string getCurrentState()
        {
            // Returns the child's name field, which init does not set, and throws when no child is
            // current.
            return mCurrectState.name;
        }

        protected virtual void onExit()
        {

        }



        public void changeChildState(string state, Hashtable args = null)
        {
            string oldState = null;
            if (mCurrectState != null)
            {
                oldState = mCurrectState.getType();
            }
            Debug.Log("[BaseState][changeChildState] from:" + oldState + ", to:" + state + " ,args:" + args);
            if (mChildStates.ContainsKey(state))
            {
                // The old child exits before the switch, and the new one enters after it, so
                // onExit never sees the new state. An unknown key throws without touching the
                // current child.
                if (mCurrectState != null) mCurrectState.onExit();
                mCurrectState = mChildStates[state];

                mCurrectState.onEnter(args);
            }
            else
            {
                throw new Exception("the state type (" + state + ") is not found !!!");
            }
        }


        public void changeState(string state, Hashtable args = null)
        {
            if (mStateMgr != null)
            {
                // Calls recurse up the manager chain, so any state switches children of the root.
                mStateMgr.changeState(state, args);
            }
            else
            {
                changeChildState(state, args);
            }
        }


    }
}
