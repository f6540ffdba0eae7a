using Lanvalor.TL1_Win.ViewModels;

namespace Lanvalor.TL1_Win.Views
{
    public partial class PageUpdate
    {
        public PageUpdate()
        {
            InitializeComponent();
            DataContext = new PageUpdateViewModel();
            // The view model goes with the page, and with it its subscriptions to longer-lived state.
            Unloaded += (s, e) => ((PageUpdateViewModel)DataContext).Dispose();
        }
    }
}
