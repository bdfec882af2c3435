/*
 * Names the three pegs, numbered 0 to 2 from Left to Right.
 */
namespace TowersOfHanoi.Game.Rules;

public enum PegIndex
{
    Left,
    Middle,
    Right,
}
