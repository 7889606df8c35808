/*
 * Main page; its constructor only loads its XAML-defined layout.
 */
namespace DALRIRA;

public partial class MainPage : Microsoft.Maui.Controls.ContentPage
{

	public MainPage()
	{
		this.InitializeComponent();
	}
}
