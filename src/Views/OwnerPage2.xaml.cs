/*
 * Tabbed page whose content comes entirely from its compiled XAML, loaded by InitializeComponent.
 */
using App2.Models;
using App2.Views;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace App2.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class OwnerPage2 : TabbedPage
	{
		public OwnerPage2 ()
		{
			InitializeComponent ();
		}
	}
}
