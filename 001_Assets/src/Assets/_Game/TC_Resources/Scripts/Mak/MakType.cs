// how a checker skin is got
public enum MakType
{
    NORMAL,
    ACHIVEMENT,
    TACTIC_ACHIVEMENT,
}
