namespace Characters
{
    public static class Files
    {
        // The file name of the character's CharacterSerializableData.
        public static string GetFilenameByConcreteResultType(UniqueCharacter _character)
        {
            return "character_" + _character.ToString();
        }
    }
}
