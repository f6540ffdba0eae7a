using Lanvalor.TL1_Win.ViewModels;

namespace Lanvalor.TL1_Win.Views
{
    public partial class PageSwitcher
    {
        public PageSwitcher()
        {
            InitializeComponent();
            DataContext = new PageSwitcherViewModel();
            // The view model goes with the page, and with it its subscriptions to longer-lived state.
            Unloaded += (s, e) => ((PageSwitcherViewModel)DataContext).Dispose();
        }
    }
}
