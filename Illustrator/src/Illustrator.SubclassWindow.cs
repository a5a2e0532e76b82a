using System;
using System.Windows.Forms;
using System.Diagnostics;
using System.Runtime.InteropServices;

public unsafe partial class Illustrator : Control {

	private CIllustratorCtrl *m_pIllustrator;

	protected override void OnHandleCreated(EventArgs e)
	{
		// The native component must not already own a window.
		Debug.Assert(new IntPtr(m_pIllustrator->GetSafeHwnd())==IntPtr.Zero);
		// Routes the control's window messages through the native component, so it paints and
		// handles input on the handle Windows Forms just created.
		m_pIllustrator->SubclassWindow((HWND__ *)Handle.ToPointer());
		m_pIllustrator->OnPaint();
		base.OnHandleCreated(e);
	}

	protected override void Dispose(
		[MarshalAs(UnmanagedType.U1)] bool disposing)
	{
		/* Important to put this in a nice secure place, but only if disposing,
		   since it could cause crashes if the .Net graph is corrupt */
		if (disposing)
		{
			// TidyUp runs only when disposing; base.Dispose still runs if TidyUp throws.
			try
			{
				TidyUp();
			}
			finally
			{
				base.Dispose(true);
			}
		}
		else
		{
			base.Dispose(false);
		}
	}
}
