/*
 * Declares two data holders with no behaviour: an entry with ID, Name and Theme, and a set of
 * eight Sprite slots.
 */
using UnityEngine;

public class ZENMEZOMakEntry {
	public int		ID		= 0;
	public string	Name	= null;
	public string	Theme	= null;
}

public class ZENMEZOMakTheme {
	public Sprite	black		= null;
	public Sprite	black_a		= null;
	public Sprite	black_king	= null;
	public Sprite	black_king_a= null;
	public Sprite	white		= null;
	public Sprite	white_a		= null;
	public Sprite	white_king	= null;
	public Sprite	white_king_a= null;
}
