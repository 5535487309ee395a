/*
 * Builds explicit up/down/left/right navigation for one UI Selectable. It scans every active,
 * interactable, navigable Selectable under the same root, buckets each by screen position relative
 * to the selected object, then picks one target per direction, with wrap-around fallbacks when a
 * direction is empty. FindNavigation fills a Hashtable keyed top, down, right and left and hands
 * it to SetNavigation, which writes it onto the selected object's Selectable. Objects named room,
 * or whose parent is named product, use a narrower horizontal row band. No state is kept between
 * calls; each call recomputes from current positions.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;
using System.Collections.Generic;

public class ZENMEZOFindAndSetNavigation : MonoBehaviour
{
	/*============================ Singleton ============================*/
	private static ZENMEZOFindAndSetNavigation _Instance = new ZENMEZOFindAndSetNavigation();
	/// <summary>
	/// Returns the one static instance created when the class is first used; neither method reads
	/// instance fields, so every call behaves the same regardless of instance.
	/// </summary>
	public static ZENMEZOFindAndSetNavigation GetInstance()
	{
		return _Instance;
	}
	
	public void FindNavigation(GameObject selected)
    {
		List<Selectable> top = new List<Selectable>();
		List<Selectable> down = new List<Selectable>();
		List<Selectable> right = new List<Selectable>();
		List<Selectable> left = new List<Selectable>();

		// The search starts at the hierarchy root, so the selected object is among the candidates,
		// but it lands in no list because its own coordinates fail every strict comparison below.
		Selectable[] selectables = selected.transform.root.GetComponentsInChildren<Selectable>();
		for(int i=0; i<selectables.Length; i++)
		{
			if(selectables[i].isActiveAndEnabled)
			{
                // Skips Selectables whose navigation mode is None, non-interactable ones, and any
                // whose name contains ui_rewards.
                if (selectables[i].navigation.mode != Navigation.Mode.None
                    && selectables[i].interactable
                    && !selectables[i].name.Contains("ui_rewards"))
                {
                    // Up and down use a 30-unit dead zone, so a candidate whose y is within 30 of
                    // the selected y joins neither vertical list. Every nested room/product branch
                    // adds the candidate, so that distinction does not change which items enter
                    // top or down.
                    if (selectables[i].transform.position.y > selected.transform.position.y + 30)  //point top
                    {
                        if (selected.name == "room" || selected.transform.parent.name == "product")
                        {
                            if (selected.name == "room")
                            {
                                if (selectables[i].name == "room")
                                {
                                    top.Add(selectables[i]);
                                }
                                else if (selectables[i].name != "room")
                                {
                                    top.Add(selectables[i]);
                                }
                            }
                            else if (selected.transform.parent.name == "product")
                            {
                                if (selectables[i].transform.parent.name == "product")
                                {
                                    top.Add(selectables[i]);
                                }
                                else if (selectables[i].transform.parent.name != "product")
                                {
                                    top.Add(selectables[i]);
                                }
                            }
                        
                        }
                        else
                        {
                            top.Add(selectables[i]);
                        }
                    }
                    else if (selectables[i].transform.position.y < selected.transform.position.y - 30) //point down
                    {
                        if (selected.name == "room" || selected.transform.parent.name == "product")
                        {
                            if (selected.name == "room")
                            {
                                if (selectables[i].name == "room")
                                {
                                    down.Add(selectables[i]);
                                }
                                else if (selectables[i].name != "room")
                                {
                                    down.Add(selectables[i]);
                                }
                            }
                            else if (selected.transform.parent.name == "product")
                            {
                                if (selectables[i].transform.parent.name == "product")
                                {
                                    down.Add(selectables[i]);
                                }
                                else if (selectables[i].transform.parent.name != "product")
                                {
                                    down.Add(selectables[i]);
                                }
                            }
                        }
                        else
                        {
                            down.Add(selectables[i]);
                        }
                    }

                
                    // Horizontal tests run independently of the vertical ones, so one candidate
                    // can be in both a vertical and a horizontal list. A horizontal candidate must
                    // lie within 20 of the selected y for room/product and within 40 otherwise.
                    // Example: with a plain selected button at y=100, a candidate to its right at
                    // y=135 goes into both top and right.
                    if (selectables[i].transform.position.x > selected.transform.position.x) //point right
                    {

                        if (selected.name == "room" || selected.transform.parent.name == "product")
                        {
                            if (selectables[i].transform.position.y <= selected.transform.position.y + 20)
                            {
                                if (selectables[i].transform.position.y >= selected.transform.position.y - 20)
                                {
                                    right.Add(selectables[i]);
                                }
                            }
                        }
                        else
                        {
                            if (selectables[i].transform.position.y <= selected.transform.position.y + 40)
                            {
                                if (selectables[i].transform.position.y >= selected.transform.position.y - 40)
                                {
                                    right.Add(selectables[i]);
                                }
                            }
                        }
                    }
                    else if (selectables[i].transform.position.x < selected.transform.position.x) //point left
                    {
                        if (selected.name == "room" || selected.transform.parent.name == "product")
                        {
                            if (selectables[i].transform.position.y <= selected.transform.position.y + 20)
                            {
                                if (selectables[i].transform.position.y >= selected.transform.position.y - 20)
                                {
                                    left.Add(selectables[i]);
                                }
                            }
                        }
                        else
                        {
                            if (selectables[i].transform.position.y <= selected.transform.position.y + 40)
                            {
                                if (selectables[i].transform.position.y >= selected.transform.position.y - 40)
                                {
                                    left.Add(selectables[i]);
                                }
                            }
                        }
                    }
                }
			}
		}

		// After ascending sorts, top[0] is the nearest item above and top[last] the farthest.
		// Likewise down[last] is the nearest below, right[0] the nearest to the right, and
		// left[last] the nearest to the left.
		if(top.Count > 1)
			top.Sort((a, b)=>a.transform.position.y.CompareTo(b.transform.position.y));
		if(down.Count > 1)
			down.Sort((a, b)=>a.transform.position.y.CompareTo(b.transform.position.y));
		if(right.Count > 1)
			right.Sort((a, b)=>a.transform.position.x.CompareTo(b.transform.position.x));
		if(left.Count > 1)
			left.Sort((a, b)=>a.transform.position.x.CompareTo(b.transform.position.x));
		
		Hashtable canselect = new Hashtable();
		
		// Up picks from the nearest row above when there are items above and none to the left. If
		// any item is to the left, up goes to the nearest left item instead. With nothing above or
		// left, up goes to the farthest right item when nothing is below; otherwise it wraps to
		// the lowest row below.
		if(top.Count>0 && left.Count==0)
		{
			if(top.Count > 1)
			{
				// If the two nearest items above are within 40 in y, they count as one row: every
				// item within 40 of top[0] is collected, sorted by x, and the rightmost is taken.
				// Example: items above at (10,150), (80,170) and (40,300) form a row of the first
				// two, and x=80 is chosen.
				if((top[0].transform.position.y+40 >= top[1].transform.position.y) && (top[0].transform.position.y-40 <= top[1].transform.position.y)){
					List<Selectable> toparr = new List<Selectable>();
					for(int i=0; i<top.Count; i++)
                    {
						if((top[0].transform.position.y+40 >= top[i].transform.position.y) && 
						   (top[0].transform.position.y-40 <= top[i].transform.position.y))
                        {
							toparr.Add(top[i]);
							toparr.Sort((a, b)=>a.transform.position.x.CompareTo(b.transform.position.x));
						}
					}

					canselect["top"] = toparr[toparr.Count-1];
				}
                else
                {
					canselect["top"] = top[0];
				}

			}
            else
            {
				canselect["top"] = top[0];
			}
		}
		else if(top.Count>0 || (top.Count==0 && left.Count>0))
		{
			canselect["top"] = left[left.Count-1];
		}
		else if(top.Count>0 || (top.Count==0 && left.Count==0 && right.Count>0 && down.Count==0))
		{
			canselect["top"] = right[right.Count-1];
		}				
		else if(top.Count==0 && down.Count>0)
		{
			if(down.Count > 1)
			{
				// Uses the same row grouping, but starts from down[0], the lowest item on screen,
				// so up wraps to the rightmost item of the bottom row.
				if((down[0].transform.position.y+40 >= down[1].transform.position.y) && (down[0].transform.position.y-40 <= down[1].transform.position.y)){
					List<Selectable> toparr = new List<Selectable>();
					for(int i=0; i<down.Count; i++)
                    {
						if((down[0].transform.position.y+40 >= down[i].transform.position.y) && 
						   (down[0].transform.position.y-40 <= down[i].transform.position.y))
                        {
							toparr.Add(down[i]);
							toparr.Sort((a, b)=>a.transform.position.x.CompareTo(b.transform.position.x));
						}
					}
					canselect["top"] = toparr[toparr.Count-1];
				}
                else
                {
					canselect["top"] = down[0];
				}

			}
            else
            {
				canselect["top"] = down[0];
			}
		}

		// Down mirrors up. With nothing to the right, it takes the leftmost item of the nearest
		// row below; otherwise it goes to the nearest right item. With nothing below or to the
		// right, it goes to the nearest left item if nothing is above, else it wraps to the
		// leftmost item of the topmost row.
		if(down.Count>0 && right.Count==0)
		{
			if(down.Count > 1)
			{
				// Row grouping here starts from down[last], the nearest item below, and compares
				// it with the next nearest.
				if((down[down.Count-1].transform.position.y+40 >= down[down.Count-2].transform.position.y)
				   && (down[down.Count-1].transform.position.y-40 <= down[down.Count-2].transform.position.y)){
					List<Selectable> downarr = new List<Selectable>();
					for(int i=0; i<down.Count; i++)
                    {
						if((down[down.Count-1].transform.position.y+40 >= down[i].transform.position.y)
						   && (down[down.Count-1].transform.position.y-40 <= down[i].transform.position.y))
                        {
							downarr.Add(down[i]);
							downarr.Sort((a, b)=>a.transform.position.x.CompareTo(b.transform.position.x));
						}
					}
					canselect["down"] = downarr[0];
				}
                else
                {
					canselect["down"] = down[down.Count-1];
				}

			}
            else
            {
				canselect["down"] = down[down.Count-1];
			}
		}
		else if(down.Count>0 || (down.Count==0 && right.Count>0))
		{
			canselect["down"] = right[0];
		}
		else if(down.Count>0 || (down.Count==0 && right.Count==0 && left.Count>0 && top.Count==0))
		{
			canselect["down"] = left[left.Count-1];
		}
		else if(down.Count==0 && top.Count>0)
		{
			// Wrap case for down: top[last] is the highest item, so its row is gathered and the
			// leftmost one, add[0], is chosen.
			if(top.Count > 1)
			{
				if((top[top.Count-1].transform.position.y+40 >= top[top.Count-2].transform.position.y) 
				   && (top[top.Count-1].transform.position.y-40 <= top[top.Count-2].transform.position.y)){
					List<Selectable> add = new List<Selectable>();
					for(int i=0; i<top.Count; i++)
                    {
						if((top[top.Count-1].transform.position.y+40 >= top[i].transform.position.y) 
						   && (top[top.Count-1].transform.position.y-40 <= top[i].transform.position.y))
                        {
							add.Add(top[i]);
							add.Sort((a, b)=>a.transform.position.x.CompareTo(b.transform.position.x));
						}
					}
					canselect["down"] = add[0];
				}
                else
                {
					canselect["down"] = top[top.Count-1];
				}

			}
            else
            {
				canselect["down"] = top[top.Count-1];
			}
		}
		
		// Right and left wrap when empty. With nothing to the right, right goes to left[0], the
		// farthest item to the left; with nothing to the left, left goes to right[last], the
		// farthest to the right. With no horizontal candidates at all, both keys stay unset.
		if(right.Count>0)
        {
			canselect["right"] = right[0];
		}
		else if(right.Count==0 && left.Count>0)
        {
			canselect["right"] = left[0];
		}
		
		if(left.Count>0)
        {
			canselect["left"] = left[left.Count-1];
		}
		else if(left.Count==0 && right.Count>0)
        {
			canselect["left"] = right[right.Count-1];
		}
		
        // apply userdefined navigation
        SetNavigation(canselect, selected);
	}
	
	public void SetNavigation(Hashtable canselect, GameObject selected)
	{
		// Explicit mode replaces Unity's automatic navigation. A key FindNavigation never set
		// reads back as null from the Hashtable, so that direction gets no target.
		Navigation newnavigation = new Navigation();
		newnavigation.mode = Navigation.Mode.Explicit;
		newnavigation.selectOnUp = (Selectable)canselect["top"];
		newnavigation.selectOnDown = (Selectable)canselect["down"];
		newnavigation.selectOnRight = (Selectable)canselect["right"];
		newnavigation.selectOnLeft = (Selectable)canselect["left"];
		// Assigning a freshly built struct replaces all four targets at once, including clearing
		// any stale ones.
		selected.GetComponent<Selectable>().navigation = newnavigation;
	}
}
