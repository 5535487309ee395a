/*
 * Numbers nine banner positions 1 to 9, row by row from top-left, so zero matches no member.
 */
namespace Dorvilio
{
	public enum BannerPosition : int
	{
		TopLeft = 1,
		TopCenter = 2,
		TopRight = 3,
		MiddleLeft = 4,
		MiddleCenter = 5,
		MiddleRight = 6,
		BottonLeft = 7,
		BottomCenter = 8,
		BottonRight = 9
	}
}
