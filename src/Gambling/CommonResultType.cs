namespace Gambling
{
    // What a round of the prize machine gave: a character not owned before, or one already owned.
    public enum CommonResultType
    {
        NewChicken,
        Duplicate
    }
}
