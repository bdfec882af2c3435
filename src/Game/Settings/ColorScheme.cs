/*
 * Lists five disk color schemes; Brown has value zero.
 */
namespace TowersOfHanoi.Game.Settings;

public enum ColorScheme
{
    Brown,
    Silver,
    Gold,
    Marble,
    LightGrey,
}
