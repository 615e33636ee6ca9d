/*
 * Screen states; ScreenManager gives input only to TransitionOn or Active screens.
 */
namespace Zalvavo
{
    public enum ScreenState
    {
        TransitionOn,
        Active,
        TransitionOff,
    }
}
