/*
 * A side-menu entry whose public properties pass straight through to elements declared in its
 * markup: the icon, the text, and two rectangles for the selected and mouse-over looks. Selecting
 * plays the "Select" storyboard from the control's resources and raises Click, and deselecting
 * plays "Unselect". In toggle mode a press leaves the item selected until IsSelected is set to
 * false; otherwise a press plays the select animation and raises Click without changing
 * IsSelected, and the release plays the unselect animation.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Input;
using System.ComponentModel;

namespace PritaNix.SideMenu{
	/// <summary>
	/// Item.xaml 的互動邏輯
	/// </summary>
	public partial class Item : UserControl{
		public event EventHandler Click;

		//
		//	attributes
		//
		public ImageSource Image{
			get{ return m_icon.Source; }
			set{ m_icon.Source = value;}
		}
		[Bindable(true)]
		[Category("Appearance")]
		public Brush SelectedBackground{
			get{ return m_selectedRect.Fill; }
			set{ m_selectedRect.Fill = value;}
		}
		[Bindable(true)]
		[Category("Appearance")]
		public Brush SelectedBorderBrush{
			get{ return m_selectedRect.Stroke; }
			set{ m_selectedRect.Stroke = value; }
		}
		[TypeConverter(typeof(LengthConverter))]
		public double SelectedBordereThickness{
			get{ return m_selectedRect.StrokeThickness; }
			set{ m_selectedRect.StrokeThickness = value; }
		}
		[Bindable(true)]
		[Category("Appearance")]
		public Brush MouseOverBackground{
			get{ return m_mouseOverRect.Fill; }
			set{ m_mouseOverRect.Fill = value;}
		}
		[Bindable(true)]
		[Category("Appearance")]
		public Brush MouseOverBorderBrush{
			get{ return m_mouseOverRect.Stroke; }
			set{ m_mouseOverRect.Stroke = value; }
		}
		[TypeConverter(typeof(LengthConverter))]
		public double MouseOverBordereThickness{
			get{ return m_mouseOverRect.StrokeThickness; }
			set{ m_mouseOverRect.StrokeThickness = value; }
		}
		public string Text{
			get{ return m_text.Text; }
			set{ m_text.Text = value; }
		}
		public Brush TextForeground{
			get{ return m_text.Foreground; }
			set{ m_text.Foreground = value; }
		}
		public bool ToggleMode { get; set; }
		private bool m_isSelected;
		/// <summary>
		/// Click is raised before m_isSelected changes, so a handler reading IsSelected still sees
		/// the old value; setting true again replays the storyboard and raises Click again.
		/// </summary>
		public bool IsSelected{
			get{ return m_isSelected; }
			set{
				if(value){
					this.SelectStoryboard();
					if(Click != null) Click(this, null);
				}
				else
					this.UnselectStoryboard();
				
				m_isSelected = value;
			}
		}
		
		//
		//	constructors
		//
		public Item(){
			// Toggle mode is the default; properties set in markup on an instance are applied
			// after the constructor and can override it.
			ToggleMode = true;
			InitializeComponent();
		}
		
		//
		//	public functions
		//
		public void SelectStoryboard(){
			Storyboard s = (Storyboard)this.FindResource("Select");
			s.Begin(this);
		}
		public void UnselectStoryboard(){
			Storyboard s = (Storyboard)this.FindResource("Unselect");
			s.Begin(this);
		}
		
		//
		//	events
		//	
		void Rectangle_MouseDown(object sender, MouseButtonEventArgs e){
			// Pressing an item that is already selected does nothing, so Click is not raised
			// twice.
			if(!IsSelected){
				if(ToggleMode){
					IsSelected = true;
				}
				else{
					SelectStoryboard();
					if(Click != null) Click(this, null);
				}
			}
		}
		void Rectangle_MouseUp(object sender, MouseButtonEventArgs e){
			if(!IsSelected && !ToggleMode)
				UnselectStoryboard();
		}
	}
}
