using System;
using System.Runtime.InteropServices;

namespace PritaNix
{
	/// <summary>
	/// The Windows calls and message numbers that ShadowedWindow needs for its frame and shadow.
	/// </summary>
	public static class Win32
	{
		public enum Message
		{
			WM_ERASEBKGND = 0x0014,
			WM_GETMINMAXINFO = 0x0024,
			WM_WINDOWPOSCHANGING = 0x0046,
			WM_NCCALCSIZE = 0x0083,
			WM_NCACTIVATE = 0x0086,
			WM_DWMCOMPOSITIONCHANGED = 0x031E,
			WM_DWMCOLORIZATIONCOLORCHANGED = 0x0320,
		}

		[StructLayout(LayoutKind.Sequential)]
		public struct MARGINS
		{
			public int leftWidth;
			public int rightWidth;
			public int topHeight;
			public int bottomHeight;
		}

		[DllImport("dwmapi.dll")]
		public static extern int DwmExtendFrameIntoClientArea(IntPtr hWnd, ref MARGINS pMarInset);

		[DllImport("dwmapi.dll")]
		private static extern int DwmIsCompositionEnabled(out bool pfEnabled);

		[DllImport("user32.dll", CharSet = CharSet.Auto)]
		public static extern IntPtr DefWindowProc(IntPtr hWnd, int msg, IntPtr wParam, IntPtr lParam);

		/// <summary>
		/// DWM exists from Windows Vista (6.0) on; there it still has to be switched on.
		/// </summary>
		public static bool IsDwmAvailable()
		{
			bool enabled = false;
			if (Environment.OSVersion.Version.Major >= 6)
				DwmIsCompositionEnabled(out enabled);
			return enabled;
		}
	}
}
