using Lanvalor.TL1_Win.ViewModels;

namespace Lanvalor.TL1_Win.Views
{
    public partial class PageNetwork
    {
        public PageNetwork()
        {
            InitializeComponent();
            DataContext = new PageNetworkViewModel();
            // The view model goes with the page, and with it its subscriptions to longer-lived state.
            Unloaded += (s, e) => ((PageNetworkViewModel)DataContext).Dispose();
        }
    }
}
