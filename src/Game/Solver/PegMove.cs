/*
 * Pairs the source and destination pegs of one disk move.
 */
using TowersOfHanoi.Game.Rules;

namespace TowersOfHanoi.Game.Solver;

public readonly record struct PegMove(PegIndex From, PegIndex To);
