/*
 * Holds an alternative location and spacing that desktopGuiPositioning.Setup uses when its flags
 * match the build.
 */
using System;

[Serializable]
public class dguiOverride
{
	public bool overideForDesktops;

	public bool overideForHD;

	public bool overideALL;

	public bool overrideForHdIOS;

	public dguiLocations overideLocation;

	public int overideSpaceX;

	public int overideSpaceY;
}
