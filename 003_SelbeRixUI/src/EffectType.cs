/*
 * Names the show and hide effects a view can play: fades, zooms and slides from or to each edge,
 * alone or combined with a fade.
 */
namespace SelbeRix.UI
{
    public enum EffectType
    {
        /// <summary>
        /// None is 0, so a field of this type that was never assigned reads as None.
        /// </summary>
        None,
        FadeIn,
        FadeOut,
        ZoomOut,
        ZoomIn,
        ZoomOutFadeOut,
        ZoomInFadeIn,
        FromRight,
        FromLeft,
        FromTop,
        FromBottom,
        FromRightFadeIn,
        FromLeftFadeIn,
        FromTopFadeIn,
        FromBottomFadeIn,
        ToRight,
        ToLeft,
        ToTop,
        ToBottom,
        ToRightFadeOut,
        ToLeftFadeOut,
        ToTopFadeOut,
        ToBottomFadeOut,
    }
}
