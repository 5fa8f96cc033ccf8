using System.Collections.Generic;
using UnityEngine;

namespace Characters
{
    /// <summary>
    /// The scene's store of character kits (prefabs).
    /// </summary>
    public class Storage : MonoBehaviour
    {
        public static Storage Instance;

        public List<CharactersStoreKit> kits;

        void Awake()
        {
            if (Instance == null)
            {
                Instance = this;
            }
        }

        // The first kit whose character is not purchased, or null when every one is.
        public CharactersStoreKit NextLockedCharacter
        {
            get
            {
                foreach (CharactersStoreKit kit in kits)
                {
                    var data = CharacterSerializableData.Load(Files.GetFilenameByConcreteResultType(kit.uniqCharacter));
                    if (data == null || !data._isPurchased)
                    {
                        return kit;
                    }
                }
                return null;
            }
        }
    }
}
