/*
 * Tween contract: apply a progress fraction, expose duration and time-scale choice, check target
 * validity.
 */
namespace UnityEngine.UI.GUICoroutineTween
{
    internal interface ITweenValue
    {
        void TweenValue(float floatPercentage);

        bool ignoreTimeScale
        {
            get;
        }

        float duration
        {
            get;
        }

        bool ValidTarget();
    }
}
