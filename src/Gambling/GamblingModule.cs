/*
 * Runs one draw of the prize machine. Process picks a random character and marks it purchased if
 * no saved record already says so. It then reports NewChicken or Duplicate through
 * delegateGamblingResult, which must be assigned before Process is called.
 */
using Characters;
using UnityEngine;

namespace Gambling
{
    public delegate void GamblingResultDelegate(CommonResultType _commonResultType, UniqueCharacter _uniqCharacter);

    /// <summary>
    /// Draws the prize machine's character and reports the result.
    /// </summary>
    public class GamblingModule : MonoBehaviour
    {
        public static GamblingModule instance;

        public GamblingResultDelegate delegateGamblingResult;

        void Awake()
        {
            if (instance == null)
            {
                instance = this;
            }
        }

        // A character not purchased before is saved as purchased and carried on by a GambleMessage.
        public void Process()
        {
            var characters = (UniqueCharacter[])System.Enum.GetValues(typeof(UniqueCharacter));
            // The integer Random.Range leaves out its maximum, so each of the 20 characters has
            // the same chance.
            UniqueCharacter character = characters[Random.Range(0, characters.Length)];
            string filename = Files.GetFilenameByConcreteResultType(character);

            CommonResultType result = CommonResultType.Duplicate;
            var data = CharacterSerializableData.Load(filename);
            // A missing or unreadable file counts as not purchased.
            if (data == null || !data._isPurchased)
            {
                data = new CharacterSerializableData();
                data._isPurchased = true;
                CharacterSerializableData.Save(data, filename);
                GambleMessage.Create(character);
                result = CommonResultType.NewChicken;
            }

            delegateGamblingResult(result, character);
        }
    }
}
