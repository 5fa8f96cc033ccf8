using UnityEngine;

/// <summary>
/// A character's model kit, as the characters store and the rewards show it.
/// </summary>
public class CharactersStoreKit : MonoBehaviour
{
    public Characters.UniqueCharacter uniqCharacter;
}
