/*
空白状态说明：起个占位符作用
*/
namespace StateMachine
{
    /// <summary>
    /// Inherits BaseState unchanged and has no child states.
    /// </summary>
    internal class NoneState : BaseState
    {
    }

    public class BASE_STATE_TYPE
    {
        public static string NONE = "none";
    }
}
