/*
 * Keeps one list of CharacterItem entries that lasts across scene loads and finds entries by their
 * concreteResultType. The first instance to wake claims the static instance, survives scene
 * changes and starts with an empty list. Any later copy destroys its own GameObject at once, so
 * the list is created only once.
 */
using System.Collections.Generic;
using Gambling;
using UnityEngine;

public class CharactersList : MonoBehaviour
{
    public static CharactersList instance;

    public List<CharacterItem> listOfCharacters;

    void Awake()
    {
        Debug.Log("CharactersList creation");
        Singleton();
    }

    void Singleton()
    {
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
            InitializeListOfCharacters();
        }
        else
        {
            // DestroyImmediate removes the duplicate during this Awake rather than at the end of
            // the frame.
            DestroyImmediate(gameObject);
        }
    }

    void InitializeListOfCharacters()
    {
        listOfCharacters = new List<CharacterItem>();
    }

    public void ClearListOfCharacters()
    {
        if (listOfCharacters.Count > 0)
        {
            listOfCharacters.Clear();
        }
    }

    /// <summary>
    /// Linear scan that returns the first entry whose concreteResultType matches, or null when none
    /// does, including on an empty list.
    /// </summary>
    public CharacterItem GetCharacterItemByConcreteType(Characters.UniqueCharacter _concreteResultType)
    {
        foreach (CharacterItem character in listOfCharacters)
        {
            if (character.concreteResultType == _concreteResultType)
            {
                return character;
            }
        }

        return null;
    }
}
