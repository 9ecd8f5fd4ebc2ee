/*
 * A scroll viewer holding a vertical StackPanel whose children are fixed to one width, so they
 * fill the visible area beside any vertical scroll bar.
 */
using System.Windows;
using System.Windows.Controls;

namespace PritaNix
{
	public class UIList : ScrollViewer
	{
		public StackPanel StackPanel{
			get{ return this.Content as StackPanel; }
		}
		public UIElementCollection Items{
			get{ return StackPanel.Children; }
		}
		public UIList()
		{
			this.Content = new StackPanel();
			StackPanel.Orientation = Orientation.Vertical;
		}
		protected override void OnRenderSizeChanged(SizeChangedInfo sizeInfo)
		{
			base.OnRenderSizeChanged(sizeInfo);
			// The space outside the viewport, taken from the previous size, is treated as
			// scroll-bar width: previous width 300 with viewport 283 gives 17, so a new width of
			// 400 fixes the items at 383.
			double scrollBarWidth = sizeInfo.PreviousSize.Width - base.ViewportWidth;
			RefreshContentSize(sizeInfo.NewSize.Width - scrollBarWidth);
		}
		public void RefreshContentSize(double width){
			foreach(FrameworkElement item in this.Items){
				item.MinWidth = width;
				item.MaxWidth = width;
			}
		}
		public void RefreshContentSize(){
			this.RefreshContentSize(base.ViewportWidth);
		}
	}
}
