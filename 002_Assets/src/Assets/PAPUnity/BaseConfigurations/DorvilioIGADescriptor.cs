/// <summary>
/// Lists four IGA kinds, numbered implicitly from zero: Banner is 0 and Floating is 3.
/// </summary>
public enum DorvilioIGAType
{
	Banner,
	Hoarding,
	Collectible,
	Floating
}
