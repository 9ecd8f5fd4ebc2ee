/*
 * A vertical panel of side-menu Items that remembers the selected one in SelectedItem and
 * deselects it when another is chosen; every child is expected to be an Item.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace PritaNix.SideMenu{
	/// <summary>
	/// Menu.xaml 的互動邏輯
	/// </summary>
	public partial class Menu : StackPanel{
		public Item SelectedItem{ get; set; }
		public Menu(){
			InitializeComponent();
		}
		
		//
		//	public functions
		//
		public void SetSelectedItem(int index){
			SetSelectedItem(this.Children[index] as Item);
		}
		public void SetSelectedItem(Item item){
			// Reselecting the current item returns early, so its Click is not raised again; the
			// new item's Click fires before SelectedItem is updated.
			if(item == this.SelectedItem){
				return;
			}
			if(SelectedItem!=null)
				SelectedItem.IsSelected = false;
			item.IsSelected = true;
			SelectedItem = item;
		}
		
		//
		//	Events
		//
		void m_stackPanel_MouseDown(object sender, MouseButtonEventArgs e){
			// Any child that reports itself selected but is not SelectedItem replaces it, and the
			// previous one is deselected.
			foreach(Item i in this.Children){
				if(i.IsSelected && i != this.SelectedItem){
					if(SelectedItem!=null)
						SelectedItem.IsSelected = false;
					SelectedItem = i;
				}
			}
		}
	}
}
