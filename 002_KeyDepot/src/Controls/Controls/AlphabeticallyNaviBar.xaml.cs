/*
 * Code-behind for a user control whose constructor only loads its XAML markup.
 */
namespace KeyDepot.Controls.Controls
{
	using System.Windows;
	using System.Windows.Controls;
    using KeyDepot.ViewModel;

	public partial class AlphabeticallyNaviBar : UserControl
	{
		public AlphabeticallyNaviBar()
		{
			this.InitializeComponent();
		}
	}
}
