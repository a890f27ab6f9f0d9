// Stand-in for UnityEngine.Animator and its data types, AnimationClip, RuntimeAnimatorController
// and the legacy Animation component (engine stand-in; see README): no animation is evaluated;
// parameters and the played state are recorded, and state time runs by Time and speed.
using System.Collections.Generic;

namespace UnityEngine
{
    public class AnimationClip : Object
    {
        public float length { get; set; }
    }

    public class RuntimeAnimatorController : Object
    {
        public AnimationClip[] animationClips { get; set; } = new AnimationClip[0];
    }

    public enum AnimatorControllerParameterType
    {
        Float = 1,
        Int = 3,
        Bool = 4,
        Trigger = 9,
    }

    public class AnimatorControllerParameter
    {
        public string name { get; set; }

        public AnimatorControllerParameterType type { get; set; }
    }

    public struct AnimatorClipInfo
    {
        public AnimationClip clip { get; internal set; }

        public float weight { get; internal set; }
    }

    public struct AnimatorStateInfo
    {
        internal string stateName;

        public float normalizedTime { get; internal set; }

        public float length { get; internal set; }

        public bool IsName(string name)
        {
            // Only the exact name given to Play matches here; Unity also accepts the
            // layer-qualified path, such as "Base Layer.Run".
            return name == stateName;
        }
    }

    public sealed class Animation : Behaviour
    {
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, object> values = new Dictionary<string, object>();
        readonly List<AnimatorControllerParameter> order = new List<AnimatorControllerParameter>();
        string state = "";
        float stateStart;

        public float speed { get; set; } = 1f;

        public RuntimeAnimatorController runtimeAnimatorController { get; set; }

        /// <summary>
        /// Lists only the names passed to a Set method, in the order they were first set, with the
        /// type of that call; Unity lists the controller's own parameters and warns on a name the
        /// controller lacks.
        /// </summary>
        public AnimatorControllerParameter[] parameters
        {
            get { return order.ToArray(); }
        }

        void Set(string name, object value, AnimatorControllerParameterType type)
        {
            if (!values.ContainsKey(name))
            {
                order.Add(new AnimatorControllerParameter { name = name, type = type });
            }
            values[name] = value;
        }

        T Get<T>(string name)
        {
            object v;
            return values.TryGetValue(name, out v) && v is T t ? t : default;
        }

        public void SetInteger(string name, int value)
        {
            Set(name, value, AnimatorControllerParameterType.Int);
        }

        public int GetInteger(string name)
        {
            return Get<int>(name);
        }

        public void SetFloat(string name, float value)
        {
            Set(name, value, AnimatorControllerParameterType.Float);
        }

        public float GetFloat(string name)
        {
            return Get<float>(name);
        }

        public void SetBool(string name, bool value)
        {
            Set(name, value, AnimatorControllerParameterType.Bool);
        }

        public bool GetBool(string name)
        {
            return Get<bool>(name);
        }

        public void SetTrigger(string name)
        {
            Set(name, true, AnimatorControllerParameterType.Trigger);
        }

        public void ResetTrigger(string name)
        {
            Set(name, false, AnimatorControllerParameterType.Trigger);
        }

        /// <summary>
        /// The layer argument is ignored; every call replaces the one recorded state.
        /// </summary>
        public void Play(string stateName, int layer = -1, float normalizedTime = 0f)
        {
            state = stateName;
            stateStart = Time.time - normalizedTime * StateClipLength() / Mathf.Max(Mathf.Abs(speed), 1e-6f);
        }

        AnimationClip StateClip()
        {
            // The state's clip is the controller clip whose name equals the state name, unlike
            // Unity, which takes the clip from the state's motion in the controller.
            return runtimeAnimatorController == null ? null : System.Array.Find(runtimeAnimatorController.animationClips, c => c != null && c.name == state);
        }

        float StateClipLength()
        {
            AnimationClip clip = StateClip();
            return clip != null ? clip.length : 1f;
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            float length = StateClipLength();
            return new AnimatorStateInfo { stateName = state, length = length, normalizedTime = (Time.time - stateStart) * speed / Mathf.Max(length, 1e-6f) };
        }

        public AnimatorClipInfo[] GetCurrentAnimatorClipInfo(int layerIndex)
        {
            AnimationClip clip = StateClip();
            return clip == null ? new AnimatorClipInfo[0] : new[] { new AnimatorClipInfo { clip = clip, weight = 1f } };
        }
    }
}
