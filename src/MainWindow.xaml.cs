/*
 * Creates the view model, makes it the window's data context and hands its Loaded and Closing
 * events to it; two checkbox handlers set or clear Keep on every song it holds.
 */
using System.Windows;
using System.Windows.Controls;
using Summonizer.Model;
using Summonizer.ViewModel;

namespace Summonizer
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
		MainViewModel vm;

        public MainWindow()
        {
            InitializeComponent();
			vm = new MainViewModel();
			this.DataContext = vm;
			Closing += vm.OnWindowClosing;
			Loaded += vm.OnWindowLoaded;
        }

		private void CheckBox_Checked(object sender, RoutedEventArgs e)
		{
			// Does nothing if a checkbox event fires before vm is assigned or while Songs is null.
			if (vm != null)
				if (vm.Songs != null)
					foreach (Song s in vm.Songs)
					{
						s.Keep = true;
					}
		}

		private void CheckBox_Unchecked(object sender, RoutedEventArgs e)
		{
			if (vm != null)
				if (vm.Songs != null)
					foreach (Song s in vm.Songs)
					{
						s.Keep = false;
					}
		}
	}
}
