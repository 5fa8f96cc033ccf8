/*
 * Names one character as a serializable item by its UniqueCharacter value.
 */
using Characters;

namespace Gambling
{
    [System.Serializable]
    public class CharacterItem
    {
        public UniqueCharacter concreteResultType;
    }
}
