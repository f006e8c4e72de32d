/*
 * Services a Photoshop plug-in wrapper can call on its host: current layer, input and output
 * bitmaps, fore and back colors, selection, short dimensions, plug-in menu entries and progress
 * reporting.
 */
namespace Lanviro
{
	using System;
	using System.Drawing;
	using Lanviro.Plugin.Photoshop;

	public interface IPSHost
	{
		Layer GetCurrentLayer();
		void AddPluginEntryMenu(PSPlugInEntry psPlugInEntry, PSPlugIn psPlugIn);
		void RefreshBmpOut();
		Bitmap GetBmpOut();
		Bitmap GetBmpIn();
		Color GetBackColor();
		Color GetForeColor();
		IntPtr GetHandle();
		Rectangle GetSelectionRect();
		Region GetSelectionRegion();
		short GetWidth();
		short GetHeight();
		void ShowProgress(bool show);
		void SetProgressMax(int max);
		void SetProgressValue(int val);
	}
}
