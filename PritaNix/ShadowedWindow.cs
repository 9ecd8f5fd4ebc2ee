/*
 * Makes a borderless WPF window behave like a framed one: a hook on the native window procedure,
 * added once the window has loaded, handles the frame, maximize and DWM messages, while
 * transparent edge strips and a drag element turn mouse presses into native resize and move
 * operations. The hook removes the standard non-client frame, clears the background to white,
 * limits maximizing to the monitor's work area and extends the DWM frame by one pixel to get a
 * drop shadow. ResizeWindow uses the HwndSource captured in the Loaded handler, so the resize
 * strips only work after the window has loaded. InitiResizer requires the window's Content to be a
 * Grid.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Shapes;


namespace PritaNix
{
	public class ShadowedWindow : Window
	{
		/// <summary>
		/// Native source of this window, set in the Loaded handler; ResizeWindow sends its messages
		/// to this handle.
		/// </summary>
		private HwndSource m_hwndSource;
		/// <summary>
		/// Set by TryApplyShadow whether or not DWM was available, so the WM_WINDOWPOSCHANGING case
		/// makes only one automatic attempt.
		/// </summary>
		private bool m_shadowAttempted;
		public bool ShadowApplicationAttempted {
			get { return m_shadowAttempted; }
		}
		public ShadowedWindow() : base()
		{
			this.Loaded += ShadowedWindow_Loaded;
		}
		
		private UIElement m_windowMoveElement;
		/// <summary>
		/// Setting this subscribes the press and move handlers, so a left press on the element
		/// drags the window, and dragging it while maximized first restores it; the setter
		/// dereferences the value, so it must not be null.
		/// </summary>
		public UIElement WindowMoveElement
		{
		    get{return m_windowMoveElement;}
		    set
		    {
		        m_windowMoveElement = value;
		        m_windowMoveElement.MouseDown += m_windowMoveElement_MouseDown;
		        m_windowMoveElement.MouseMove += m_windowMoveElement_MouseMove;
            }
		}
		
        private void m_windowMoveElement_MouseMove(object sender, MouseEventArgs e)
		{
		    // Runs only for a left-button drag on a maximized window; in the normal state the
		    // MouseDown handler already starts the drag.
		    if (e.LeftButton == MouseButtonState.Pressed && this.WindowState == WindowState.Maximized)
		    {
		        // The Top value read before leaving the maximized state is written back after the
		        // restore has been laid out, and the drag then starts from there.
		        var mouseAboveTop = this.Top;
		        this.WindowState = WindowState.Normal;
		        // DragMove returns only after the button is released, so Top is set before the
		        // drag starts.
		        this.UpdateLayout();
                this.Top = mouseAboveTop;
		        this.DragMove();
		    }
        }
		
		private void m_windowMoveElement_MouseDown(object sender, MouseButtonEventArgs e)
		{
		    // DragMove throws unless the left button is down, hence the check.
		    if (e.LeftButton == MouseButtonState.Pressed)
            {
                this.DragMove();
            }
		}
		
		/// <summary>
		/// Adds eight transparent resize strips to the content Grid: 5-pixel-wide left and right
		/// strips, 5-pixel-high top and bottom strips, and 5×5 corner squares, each forwarding a
		/// press to ResizeWindow with its direction. The 5-pixel top or left margins keep the side
		/// strips clear of the corner squares at those ends. Because the strips are added after the
		/// existing children they are drawn above them, and calling this twice adds a second set.
		/// </summary>
		public void InitiResizer()
		{
		    var leftResizeRect = createRect();
            leftResizeRect.HorizontalAlignment = HorizontalAlignment.Left;
            leftResizeRect.Margin = new Thickness(0, 5, 0, 0);
            leftResizeRect.Width = 5;
		    leftResizeRect.Cursor = Cursors.SizeWE;
		    leftResizeRect.MouseDown += LeftResizeRect_MouseDown;
		
		    var rightResizeRect = createRect();
            rightResizeRect.HorizontalAlignment = HorizontalAlignment.Right;
            rightResizeRect.Margin = new Thickness(0, 5, 0, 0);
            rightResizeRect.Width = 5;
            rightResizeRect.Cursor = Cursors.SizeWE;
		    rightResizeRect.MouseDown += RightResizeRect_MouseDown;
		
		    var bottomResizeReact = createRect();
		    bottomResizeReact.VerticalAlignment = VerticalAlignment.Bottom;
		    bottomResizeReact.Margin = new Thickness(5, 0, 0, 0);
		    bottomResizeReact.Height = 5;
            bottomResizeReact.Cursor = Cursors.SizeNS;
		    bottomResizeReact.MouseDown += BottomResizeRect_MouseDown;
		
		    var topResizeReact = createRect();
		    topResizeReact.VerticalAlignment = VerticalAlignment.Top;
		    topResizeReact.Margin = new Thickness(5, 0, 0, 0);
		    topResizeReact.Height = 5;
            topResizeReact.Cursor = Cursors.SizeNS;
		    topResizeReact.MouseDown += TopResizeRect_MouseDown;
		
		    var topLeftResizeReact = createRect();
		    topLeftResizeReact.VerticalAlignment = VerticalAlignment.Top;
		    topLeftResizeReact.HorizontalAlignment = HorizontalAlignment.Left;
		    topLeftResizeReact.Margin = new Thickness(0);
		    topLeftResizeReact.Height = 5;
		    topLeftResizeReact.Width = 5;
            topLeftResizeReact.Cursor = Cursors.SizeNWSE;
		    topLeftResizeReact.MouseDown += TopLeftResizeRect_MouseDown;
		
		    var topRightResizeReact = createRect();
		    topRightResizeReact.VerticalAlignment = VerticalAlignment.Top;
		    topRightResizeReact.HorizontalAlignment = HorizontalAlignment.Right;
		    topRightResizeReact.Margin = new Thickness(0);
		    topRightResizeReact.Height = 5;
		    topRightResizeReact.Width = 5;
            topRightResizeReact.Cursor = Cursors.SizeNESW;
		    topRightResizeReact.MouseDown += TopRightResizeRect_MouseDown;
		
		    var bottomLeftResizeReact = createRect();
		    bottomLeftResizeReact.VerticalAlignment = VerticalAlignment.Bottom;
		    bottomLeftResizeReact.HorizontalAlignment = HorizontalAlignment.Left;
		    bottomLeftResizeReact.Margin = new Thickness(0);
		    bottomLeftResizeReact.Height = 5;
		    bottomLeftResizeReact.Width = 5;
            bottomLeftResizeReact.Cursor = Cursors.SizeNESW;
		    bottomLeftResizeReact.MouseDown += BottomLeftResizeRect_MouseDown;
		
		    var bottomRightResizeReact = createRect();
		    bottomRightResizeReact.VerticalAlignment    = VerticalAlignment.Bottom;
		    bottomRightResizeReact.HorizontalAlignment  = HorizontalAlignment.Right;
		    bottomRightResizeReact.Margin   = new Thickness(0);
		    bottomRightResizeReact.Height   = 5;
		    bottomRightResizeReact.Width    = 5;
            bottomRightResizeReact.Cursor   = Cursors.SizeNWSE;
		    bottomRightResizeReact.MouseDown += BottomRightResizeRect_MouseDown;
		}
		
		/// <summary>
		/// A fully transparent brush is still hit-testable, unlike a null Fill, so the strip
		/// receives mouse presses while staying invisible.
		/// </summary>
		private Rectangle createRect()
		{
		    var rect = new Rectangle();
	        rect.Fill = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
	        rect.Stroke = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
		    rect.StrokeThickness = 0;
		    (this.Content as Grid).Children.Add(rect);
		    return rect;
		}
		
		private void LeftResizeRect_MouseDown(object sender, MouseButtonEventArgs e)
		{
		    ResizeWindow(ResizeDirection.Left);
		}
		
		private void RightResizeRect_MouseDown(object sender, MouseButtonEventArgs e)
		{
		    ResizeWindow(ResizeDirection.Right);
		}
		
		private void BottomResizeRect_MouseDown(object sender, MouseButtonEventArgs e)
		{
		    ResizeWindow(ResizeDirection.Bottom);
		}
		
		private void TopResizeRect_MouseDown(object sender, MouseButtonEventArgs e)
		{
		    ResizeWindow(ResizeDirection.Top);
		}
		
		private void TopLeftResizeRect_MouseDown(object sender, MouseButtonEventArgs e)
		{
		    ResizeWindow(ResizeDirection.TopLeft);
		}
		
		private void TopRightResizeRect_MouseDown(object sender, MouseButtonEventArgs e)
		{
		    ResizeWindow(ResizeDirection.TopRight);
		}
		
		private void BottomLeftResizeRect_MouseDown(object sender, MouseButtonEventArgs e)
		{
		    ResizeWindow(ResizeDirection.BottomLeft);
		}
		
		private void BottomRightResizeRect_MouseDown(object sender, MouseButtonEventArgs e)
		{
		    ResizeWindow(ResizeDirection.BottomRight);
		}
		
		/// <summary>
		/// Extends the DWM frame one pixel into the client area at the bottom; with composition on,
		/// DWM then draws its shadow around the borderless window. Without DWM nothing changes, but
		/// the attempt is still recorded.
		/// </summary>
		public void TryApplyShadow()
		{
		    if (Win32.IsDwmAvailable())
		    {
				//Make a shadow around the window
				Win32.MARGINS margins;
                margins.bottomHeight = 1;
                margins.leftWidth = 0;
                margins.rightWidth = 0;
                margins.topHeight = 0;
                
                // WindowInteropHelper.Handle is zero until the native window exists, so this only
                // reaches the window once it has been created.
                var hwnd = new WindowInteropHelper(this);
                Win32.DwmExtendFrameIntoClientArea(hwnd.Handle, ref margins);
            }
            m_shadowAttempted = true;
        }
		
		private void ShadowedWindow_Loaded(object sender, RoutedEventArgs e)
		{
			// The sender is this window, so its presentation source is the HwndSource wrapping the
			// native window; the hook added next sees each message and can mark it handled.
			m_hwndSource = PresentationSource.FromVisual((System.Windows.Media.Visual) sender) as HwndSource;
		    m_hwndSource.AddHook(WndProc); //Needed for maximizing borderless windows
		    
		    Activate();
		}
		
	    /// <summary>
	    /// Managed layout of the native monitor description; cbSize is preset to its marshaled
	    /// size, which GetMonitorInfo requires.
	    /// </summary>
	    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto), Serializable]
		public class MONITORINFO
	    {
	        public int cbSize = Marshal.SizeOf(typeof (MONITORINFO));
	        public RECT rcMonitor = new RECT();
	        public RECT rcWork = new RECT();
	        public int dwFlags = 0;
	    };
	
	    /// <summary>
	    /// Native rectangle in screen pixels given by its four edges; the field order must stay as
	    /// declared for marshaling.
	    /// </summary>
	    [StructLayout(LayoutKind.Sequential, Pack = 4), Serializable]
		public struct RECT
	    {
	        public int left;
	        public int top;
	        public int right;
	        public int bottom;
	
	        public static readonly RECT Empty;
	
	        public int Width
	        {
	            get
	            {
	                // The absolute difference gives a positive width even when right lies left of
	                // left: left 100, right 40 gives 60.
	                return Math.Abs(right - left);
	            }
	        } // Width
	
	        public int Height
	        {
	            get
	            {
	                // Plain difference, so it is negative when bottom lies above top.
	                return bottom - top; 
	            }
	        } // Height
	
	        public RECT(int left, int top, int right, int bottom)
	        {
	            this.left = left;
	            this.top = top;
	            this.right = right;
	            this.bottom = bottom;
	        } // RECT
	
	
	        public RECT(RECT rcSrc)
	        {
	            left = rcSrc.left;
	            top = rcSrc.top;
	            right = rcSrc.right;
	            bottom = rcSrc.bottom;
	        } // RECT
	
            public bool IsEmpty
            {
                get
                {
                    // A non-positive width or height counts as empty; for example left 10 and
                    // right 10 is empty whatever the vertical edges are.
                    return left >= right || top >= bottom;
                }
            }
            
            public override string ToString()
            {
                // Only a RECT equal to the static Empty, whose fields are all default zero, prints
                // as empty; a zero-size rectangle elsewhere prints its edges.
                if (this == Empty)
                {
                    return "RECT {Empty}";
                }
                return "RECT { left : " + left + " / top : " + top + " / right : " + right + " / bottom : " + bottom + " }";
            }
            
            public override bool Equals(object obj)
            {
                if (!(obj is RECT)) // includes null check
                {
                    return false;
                }
                return (this == (RECT) obj);
            }
            
            public override int GetHashCode()
            {
                // Sum of the field hashes, consistent with ==, since equal rectangles give equal
                // sums.
                return left.GetHashCode() + top.GetHashCode() + right.GetHashCode() + bottom.GetHashCode();
            }
            
            public static bool operator ==(RECT rect1, RECT rect2)
            {
                return (rect1.left == rect2.left && rect1.top == rect2.top && rect1.right == rect2.right && rect1.bottom == rect2.bottom);
            }
            
            public static bool operator !=(RECT rect1, RECT rect2)
            {
                return !(rect1 == rect2);
            }
    	} // RECT
	
		[StructLayout(LayoutKind.Sequential)]
		public struct POINT
	    {
			public int x;
	        public int y;
	
	        public POINT(int x, int y)
	        {
	            this.x = x;
	            this.y = y;
			} // POINT
		}
		
		/// <summary>
		/// Mirror of the structure Windows passes with WM_GETMINMAXINFO; field order must match the
		/// native one because PtrToStructure and StructureToPtr copy it field by field.
		/// </summary>
		[StructLayout(LayoutKind.Sequential)]
	    public struct MINMAXINFO
		{
	        public POINT ptReserved;
	        public POINT ptMaxSize;
	        public POINT ptMaxPosition;
	        public POINT ptMinTrackSize;
	        public POINT ptMaxTrackSize;
	    };
	
		// Win32 MonitorFromWindow
		[DllImport("User32")]
		internal static extern IntPtr MonitorFromWindow(IntPtr handle, int flags);

		// Win32 GetMonitorInfo
		[DllImport("user32")]
		internal static extern bool GetMonitorInfo(IntPtr hMonitor, MONITORINFO lpmi);

		// Win32 SendMessage
		[DllImport("user32.dll", CharSet = CharSet.Auto)]
		private static extern IntPtr SendMessage(IntPtr hWnd, uint Msg, IntPtr wParam, IntPtr lParam);
	
	    /// <summary>
	    /// Reads the MINMAXINFO that lParam points to, sets the maximized position and size to the
	    /// work area of the monitor nearest the window and the minimum tracking size to MinWidth
	    /// and MinHeight, then writes it back. The position is relative to the monitor's origin: on
	    /// a 1920×1080 monitor with a 40-pixel taskbar on the left, the work area starts at left
	    /// 40, giving position (40, 0) and size 1880×1080. Without a monitor the structure is
	    /// written back unchanged.
	    /// </summary>
	    private static void WmGetMinMaxInfo(IntPtr hwnd, IntPtr lParam, ShadowedWindow window)
	    {
	        try
	        {
		        MINMAXINFO mmi = (MINMAXINFO) Marshal.PtrToStructure(lParam, typeof (MINMAXINFO));
		
		        int MONITOR_DEFAULTTONEAREST = 0x00000002;
		        IntPtr monitor = MonitorFromWindow(hwnd, MONITOR_DEFAULTTONEAREST);
		
		        if (monitor != IntPtr.Zero)
		        {
		            MONITORINFO monitorInfo = new MONITORINFO();
		            GetMonitorInfo(monitor, monitorInfo);
		
		            RECT rcWorkArea = monitorInfo.rcWork;
		            RECT rcMonitorArea = monitorInfo.rcMonitor;
		            mmi.ptMaxPosition.x = Math.Abs(rcWorkArea.left - rcMonitorArea.left);
		            mmi.ptMaxPosition.y = Math.Abs(rcWorkArea.top - rcMonitorArea.top);
		            mmi.ptMaxSize.x = Math.Abs(rcWorkArea.right - rcWorkArea.left);
		            mmi.ptMaxSize.y = Math.Abs(rcWorkArea.bottom - rcWorkArea.top);
					// MinWidth and MinHeight are truncated to int.
					mmi.ptMinTrackSize.x = (int)window.MinWidth;
					mmi.ptMinTrackSize.y = (int)window.MinHeight;
				}
				
				// mmi is a local copy, and Windows reads only the memory at lParam, so the changes
				// take effect only through this copy back.
				Marshal.StructureToPtr(mmi, lParam, true);
	        }
	        catch
	        {
	        }
		}
		
		protected void ResizeWindow(ResizeDirection direction)
		{
		    // 0x112 is WM_SYSCOMMAND and 61440 is SC_SIZE (0xF000); adding the direction, whose
		    // values match the Win32 sizing-edge codes, picks the edge, so BottomRight (8) sends
		    // 61448 and Windows starts resizing from that corner.
		    SendMessage(m_hwndSource.Handle, 0x112, (IntPtr) (61440 + (int) direction), IntPtr.Zero);
		}
		
		/// <summary>
		/// Cases that set handled keep WPF from processing the message; the hook returns zero for
		/// every message except WM_NCACTIVATE.
		/// </summary>
		private IntPtr WndProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
		{
			IntPtr retInt;

			switch ((Win32.Message) msg)
			{
				case Win32.Message.WM_ERASEBKGND:
					// wParam of WM_ERASEBKGND is the device context to erase; filling it white and
					// reporting handled replaces the default erase.
					using (var graphics = System.Drawing.Graphics.FromHdc(wParam))
						graphics.Clear(System.Drawing.Color.White);
					handled = true;
					break;

				case Win32.Message.WM_GETMINMAXINFO:
					WmGetMinMaxInfo(hwnd, lParam, this);
					handled = true;
					break;

				// The first position change after the hook is added triggers the one automatic
				// shadow attempt; the message is still left for WPF.
				case Win32.Message.WM_WINDOWPOSCHANGING:
					if (!ShadowApplicationAttempted)
					    TryApplyShadow();
					break;

				// Re-applies the frame margins whenever desktop composition is switched on or off.
				case Win32.Message.WM_DWMCOMPOSITIONCHANGED:
					TryApplyShadow();
					handled = true;
					break;

				// Colorization changes are marked handled without any action.
				case Win32.Message.WM_DWMCOLORIZATIONCOLORCHANGED:
					handled = true;
					break;
			
				// For WM_NCACTIVATE, an lParam of -1 stops DefWindowProc from repainting the
				// non-client area on activation changes; its result is returned unchanged.
				case Win32.Message.WM_NCACTIVATE:
					retInt = Win32.DefWindowProc(hwnd, msg, wParam, new IntPtr(-1));
					handled = true;
	                return retInt;
					
				case Win32.Message.WM_NCCALCSIZE:
					// When wParam is TRUE, a handled zero result leaves the proposed rectangle as
					// the client area, so no standard frame is drawn; other calls go to default
					// processing.
					if (wParam == new IntPtr(1))
					{
						handled = true;
					}
					break;

				default:
					break;
			}
			return IntPtr.Zero;
		}
	    /// <summary>
	    /// Values equal the Win32 sizing-edge codes that ResizeWindow adds to SC_SIZE, so the
	    /// numbers must not change.
	    /// </summary>
	    public enum ResizeDirection
	    {
	        Left = 1,
	        Right = 2,
	        Top = 3,
	        TopLeft = 4,
	        TopRight = 5,
	        Bottom = 6,
	        BottomLeft = 7,
	        BottomRight = 8,
	    }
	}

}
