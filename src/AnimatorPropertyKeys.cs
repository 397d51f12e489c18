/*
 * Precomputed Animator parameter hashes, so callers pass int IDs instead of hashing names on each
 * call.
 */
using UnityEngine;

public static class AnimatorPropertyKeys
{
    public static readonly int Moving = Animator.StringToHash("Moving");
    public static readonly int Blink = Animator.StringToHash("Blink");
    public static readonly int Fire = Animator.StringToHash("Fire");
    public static readonly int FireKnife = Animator.StringToHash("FireKnife");
    /// <summary>
    /// This parameter name contains a space.
    /// </summary>
    public static readonly int GameOver = Animator.StringToHash("game over");
    public static readonly int IsLevelComplete = Animator.StringToHash("IsLevelComplete");
}
