/*
 * Holds sprite slots for both colours, plain and king, each with an "_a" variant.
 */
using UnityEngine;

public class TCMakTheme : MonoBehaviour
{
    public Sprite black;
    public Sprite black_a;
    public Sprite black_king;
    public Sprite black_king_a;
    public Sprite white;
    public Sprite white_a;
    public Sprite white_king;
    public Sprite white_king_a;
}
