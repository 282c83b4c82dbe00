/*
 * Serializable data for one extra bar: its mode, subtitle, value range and divider, with no
 * behaviour.
 */
using UnityEngine;

[System.Serializable]
public class ExtraUISetup {
	public bool isActive;
	public barMode barMode;
	public string subtitle;
	public float currentValue;
	public int minValue;
	public int maxValue = 100;
	public float standardDivider = 2;
}
