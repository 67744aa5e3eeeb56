/*
 * Static mute flag that outlives scene loads; Menu flips it and GameController reads it.
 */
using UnityEngine;

public class GlobalVars{
	public static bool isMute = false;
}
