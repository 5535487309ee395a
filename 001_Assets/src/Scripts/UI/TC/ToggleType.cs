namespace PAPtic
{
    // what a settings toggle switches
    public enum ToggleType
    {
        SOUND,
        NUMBER,
    }
}
