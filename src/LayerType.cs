/*
 * Serializable layer kinds, from Background at zero to Mask at eight.
 */
namespace Lanviro
{
	using System;

	[Serializable]
	public enum LayerType
	{
		Background = 0,
		Imaging = 1,
		Text = 2,
		TextShade = 3,
		DrawFillShape = 4,
		Pen = 5,
		Brush = 6,
		Smudge = 7,
		Mask = 8,
	}
}
