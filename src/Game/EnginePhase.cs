/*
 * Names the four states the game engine can be in.
 */
namespace TowersOfHanoi.Game;

public enum EnginePhase
{
    Playing,
    Animating,
    Solving,
    Won,
}
