/*
 * Root state machine that starts with a single child, a NoneState placeholder stored under
 * BASE_STATE_TYPE.NONE, and enters it during construction. Because it has no manager, changeState
 * from it or any descendant switches its own children.
 */
using System.Collections.Generic;

namespace StateMachine
{
    public class BaseStateMachineMgr : BaseState
    {
        // override是实现状体，重新父类里面的虚方法 
        // base.init是指继承父类
        protected override void init()
        {
            base.init();
            changeState(BASE_STATE_TYPE.NONE);
        }

        protected override IDictionary<string, BaseState> initSubState()
        {
            IDictionary<string, BaseState> baseStates = new Dictionary<string, BaseState>();

            BaseState state = new NoneState();
            state.name = BASE_STATE_TYPE.NONE;
            baseStates.Add(BASE_STATE_TYPE.NONE, state);

            return baseStates;
        }
    }
}
