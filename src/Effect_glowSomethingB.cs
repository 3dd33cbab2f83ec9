using UnityEngine;

/// <summary>
/// A glow effect; src only keeps a reference to it (shooterRoot.effect_glowSomething).
/// </summary>
public class Effect_glowSomethingB : MonoBehaviour
{
}
