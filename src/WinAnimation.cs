/*
 * Lists seven win animation values, WinBlackBGRect first at zero.
 */
namespace Zalvavo
{
    public enum WinAnimation { WinBlackBGRect, WinLogoText, WinTimeText, WinKillText, WinGetMaterials, WinShowValue, WinButton }
}
