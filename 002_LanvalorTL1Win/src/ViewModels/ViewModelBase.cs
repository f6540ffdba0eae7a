/*
 * Base for the page view models, giving them the main window, its view model, message boxes and
 * page navigation.
 */
using Lanvalor.TL1_Win.Common;
using Lanvalor.TL1_Win.Views;
using System.Reactive.Linq;
using System.Windows;

namespace Lanvalor.TL1_Win.ViewModels
{
    public class ViewModelBase : DisposableBase
    {
        protected MainWindowViewModel MainViewModel;

        public ViewModelBase() : base()
        {
            // Read once at construction, so the application's main window must already be a
            // MainWindow; otherwise MainView is null and this line throws.
            MainViewModel = MainView.ViewModel;
        }

        public MainWindow MainView =>
            Application.Current.MainWindow as MainWindow;


        #region MessageBox Method
        public void	ShowErrorMessage(string msg)
		{
			System.Windows.Forms.MessageBox.Show(
				msg,
				"error",
				System.Windows.Forms.MessageBoxButtons.OK,
				System.Windows.Forms.MessageBoxIcon.Error);
		}
        public void ShowMessage(string msg)
        {
            System.Windows.Forms.MessageBox.Show(msg);
        }
		#endregion

		#region Window method
		public void JumpPage(PageMode page)
		{
			MainView.JumpPage(page);
        }

		//拡張モードキー
		public bool IsDevelopModeKeyPress()
		{
            // True when both Ctrl and Shift are held at call time, whatever other modifiers are
            // down; Ctrl alone gives false.
            var k = System.Windows.Forms.Control.ModifierKeys;
			var md = (System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Shift);
			if ((k & md) == md)
			{
				return true;
			}
			return false;
		}
		#endregion


	}
}
