// direction of a navigation link
public enum SelectType
{
    /// <summary>
    /// Values run from 0 to 3 in this order, so reordering changes any value stored or cast as an
    /// int.
    /// </summary>
    UP,
    DOWN,
    LEFT,
    RIGHT,
}
