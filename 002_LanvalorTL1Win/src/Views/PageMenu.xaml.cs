using Lanvalor.TL1_Win.ViewModels;

namespace Lanvalor.TL1_Win.Views
{
    public partial class PageMenu
    {
        public PageMenu()
        {
            InitializeComponent();
            DataContext = new PageMenuViewModel();
            // The view model goes with the page, and with it its subscriptions to longer-lived state.
            Unloaded += (s, e) => ((PageMenuViewModel)DataContext).Dispose();
        }
    }
}
