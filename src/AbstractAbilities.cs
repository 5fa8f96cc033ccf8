using UnityEngine;

/// <summary>
/// Base for the hero's abilities, handed out by GetAbilities; nothing calls into it yet.
/// </summary>
public abstract class AbstractAbilities : MonoBehaviour {
}
