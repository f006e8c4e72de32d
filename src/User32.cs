using System;
using System.Drawing;
using System.Windows.Forms;

namespace Lanviro
{
	/// <summary>
	/// Window helpers, in managed Windows Forms calls.
	/// </summary>
	public class User32
	{
		/// <summary>
		/// The cursor's position in the client coordinates of the control that holds the focus;
		/// the screen position when no control does.
		/// </summary>
		public static Point getCursorPosToClient()
		{
			foreach (Form form in Application.OpenForms)
			{
				// The focus is followed down from the window to the control that holds it.
				Control control = form;
				while (control != null && !control.Focused)
				{
					Control focusedChild = null;
					foreach (Control child in control.Controls)
					{
						if (child.ContainsFocus)
						{
							focusedChild = child;
						}
					}
					control = focusedChild;
				}
				if (control != null)
				{
					return control.PointToClient(Control.MousePosition);
				}
			}
			return Control.MousePosition;
		}
	}
}
