/*
 * Delegate shape for easing curves taking time, duration, overshoot-or-amplitude and period.
 */
namespace DORLABEX.Ease
{
    public delegate float EaseFunction(float time, float duration, float overshootOrAmplitude, float period);
}
