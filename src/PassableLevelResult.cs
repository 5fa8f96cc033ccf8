// A passed level's grade, by coins collected: one, two or three stars.
public enum PassableLevelResult
{
    Bad,
    Regular,
    Best
}
