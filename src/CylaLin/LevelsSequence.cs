namespace CylaLin
{
    /// <summary>
    /// The game's level sequences, in play order. The first passable level is free, the rest have a
    /// price.
    /// </summary>
    public static class LevelsSequence
    {
        static readonly LevelSummary[] passableLevels =
        {
            Level("passable_01", "Passable01", "Level 1", 0),
            Level("passable_02", "Passable02", "Level 2", 100),
            Level("passable_03", "Passable03", "Level 3", 150),
            Level("passable_04", "Passable04", "Level 4", 200),
            Level("passable_05", "Passable05", "Level 5", 250),
            Level("passable_06", "Passable06", "Level 6", 300)
        };

        static readonly LevelSummary[] endlessLevels =
        {
            Level("endless_01", "Endless01", "Endless", 0)
        };

        static LevelSummary Level(string _filename, string _sceneName, string _debriefName, int _price)
        {
            return new LevelSummary { filename = _filename, sceneName = _sceneName, debriefName = _debriefName, price = _price };
        }

        public static LevelSummary[] GetPassableLevelsSequence()
        {
            return passableLevels;
        }

        public static LevelSummary[] GetEndlessLevelsSequence()
        {
            return endlessLevels;
        }

        // Matched by file name; -1 when the level is not in the sequence.
        public static int GetPassableLevelIndex(LevelSummary _summary)
        {
            for (int i = 0; i < passableLevels.Length; i++)
            {
                if (passableLevels[i].filename == _summary.filename)
                {
                    return i;
                }
            }
            return -1;
        }

        // Null after the last level or when the level is not in the sequence.
        public static LevelSummary GetNextPassableSummary(LevelSummary _summary)
        {
            int index = GetPassableLevelIndex(_summary);
            if (index < 0 || index + 1 >= passableLevels.Length)
            {
                return null;
            }
            return passableLevels[index + 1];
        }
    }
}
