/*
 * Wraps iTween's MoveTo, MoveFrom and ScaleTo behind typed parameters and builds the iTween option
 * hash for each call. Each method uses the animated object itself as the completion target when
 * none is given. It adds the oncomplete callback name and its parameters to the hash only when a
 * callback name is supplied; otherwise the hash has no oncomplete entry. Easing defaults to
 * easeOutExpo.
 */
using UnityEngine;
using System.Collections;

namespace Pritaza 
{
	public static class Tween
	{
		public static void MoveTo(GameObject obj, Vector3 position, float time, string callback = null, Hashtable callback_args = null, string ease_type = "easeOutExpo", GameObject complete_target = null) 
		{
			// iTween sends the oncomplete message to this target by name. Defaulting to obj means
			// the callback method must be on a component of the tweened object unless another
			// target is passed.
			if(complete_target == null)
			{
				complete_target = obj;
			}
			if(callback == null) {
				iTween.MoveTo(obj, iTween.Hash("position", position, "time", time, "oncompletetarget", complete_target, "easetype", ease_type));
			} else {
				iTween.MoveTo(obj, iTween.Hash("position", position, "time", time, "oncomplete", callback, "oncompleteparams", callback_args, "oncompletetarget", complete_target, "easetype", ease_type));
			}
		}
		
		/// <summary>
		/// Animates from the given position back to the object's current position, the reverse of
		/// MoveTo.
		/// </summary>
		public static void MoveFrom(GameObject obj, Vector3 position, float time, string callback = null, Hashtable callback_args = null, string ease_type = "easeOutExpo", GameObject complete_target = null) 
		{
			if(complete_target == null)
			{
				complete_target = obj;
			}
			if(callback == null) {
				iTween.MoveFrom(obj, iTween.Hash("position", position, "time", time, "oncompletetarget", complete_target, "easetype", ease_type));
			} else {
				iTween.MoveFrom(obj, iTween.Hash("position", position, "time", time, "oncomplete", callback, "oncompleteparams", callback_args, "oncompletetarget", complete_target, "easetype", ease_type));
			}
		}
		
		public static void ScaleTo(GameObject obj, Vector3 scale, float time, string callback = null, Hashtable callback_args = null, string ease_type = "easeOutExpo", GameObject complete_target = null) 
		{
			if(complete_target == null)
			{
				complete_target = obj;
			}
			if(callback == null) {
				iTween.ScaleTo(obj, iTween.Hash("scale", scale, "time", time, "oncompletetarget", complete_target, "easetype", ease_type));
			} else {
				iTween.ScaleTo(obj, iTween.Hash("scale", scale, "time", time, "oncomplete", callback, "oncompleteparams", callback_args, "oncompletetarget", complete_target, "easetype", ease_type));
			}
		}
	}
}
