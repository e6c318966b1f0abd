/*
 * Holds fixed colours built from 8-bit channels with full alpha. Color32 converts to Color by
 * dividing each channel by 255, so CornflowerBlue (100, 149, 237) becomes about (0.392, 0.584,
 * 0.929, 1). The fields are static readonly, so they are created once when the class is first used
 * and cannot be reassigned.
 */
using UnityEngine;

/// <summary>
/// Named colours (the X11 values) for speaker names and debug lines.
/// </summary>
public static class Colors
{
	public static readonly Color BlueViolet = new Color32 (138, 43, 226, 255);
	public static readonly Color Brown = new Color32 (165, 42, 42, 255);
	public static readonly Color CadetBlue = new Color32 (95, 158, 160, 255);
	public static readonly Color CornflowerBlue = new Color32 (100, 149, 237, 255);
	public static readonly Color DarkSlateGray = new Color32 (47, 79, 79, 255);
	public static readonly Color DeepPink = new Color32 (255, 20, 147, 255);
	public static readonly Color HotPink = new Color32 (255, 105, 180, 255);
	public static readonly Color LawnGreen = new Color32 (124, 252, 0, 255);
	public static readonly Color MediumPurple = new Color32 (147, 112, 219, 255);
	public static readonly Color MediumVioletRed = new Color32 (199, 21, 133, 255);
	public static readonly Color Olivedrab = new Color32 (107, 142, 35, 255);
	public static readonly Color Orange = new Color32 (255, 165, 0, 255);
	public static readonly Color PowderBlue = new Color32 (176, 224, 230, 255);
	public static readonly Color Red = new Color32 (255, 0, 0, 255);
	public static readonly Color SandyBrown = new Color32 (244, 164, 96, 255);
	public static readonly Color SlateGray = new Color32 (112, 128, 144, 255);
	public static readonly Color Wheat = new Color32 (245, 222, 179, 255);
}
