/*
 * Names the easing curves an effect can use, following the usual In, Out and InOut easing
 * families. Values are implicit and follow declaration order, from InQuad = 0 to CustomCurve = 31.
 */
namespace SelbeRix.UI
{
    /// <summary>
    /// See https://easings.net/
    /// </summary>
    public enum EffectEase
    {
        InQuad,
        OutQuad,
        InOutQuad,
        InCubic,
        OutCubic,
        InOutCubic,
        InQuart,
        OutQuart,
        InOutQuart,
        InQuint,
        OutQuint,
        InOutQuint,
        InSine,
        OutSine,
        InOutSine,
        InExpo,
        OutExpo,
        InOutExpo,
        InCirc,
        OutCirc,
        InOutCirc,
        InBounce,
        OutBounce,
        InOutBounce,
        InBack,
        OutBack,
        InOutBack,
        InElastic,
        OutElastic,
        InOutElastic,
        /// <summary>
        /// Adding or moving a member above this line shifts the numbers of Linear (30) and
        /// CustomCurve (31), which changes what any stored numeric value means.
        /// </summary>
        Linear,
        CustomCurve
    }
}
