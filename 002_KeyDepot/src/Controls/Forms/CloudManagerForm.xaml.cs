/*
 * Code-behind for a form control whose constructor only loads its XAML layout.
 */
using System.Windows;
using System.Windows.Controls;
using KeyDepot.ViewModel;

namespace KeyDepot.Controls.Forms
{
	public partial class CloudManagerForm : UserControl
	{
		public CloudManagerForm()
		{
			this.InitializeComponent();
		}
	}
}
