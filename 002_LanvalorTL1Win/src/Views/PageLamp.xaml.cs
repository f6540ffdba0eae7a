using Lanvalor.TL1_Win.ViewModels;

namespace Lanvalor.TL1_Win.Views
{
    public partial class PageLamp
    {
        public PageLamp()
        {
            InitializeComponent();
            DataContext = new PageLampViewModel();
            // The view model goes with the page, and with it its subscriptions to longer-lived state.
            Unloaded += (s, e) => ((PageLampViewModel)DataContext).Dispose();
        }
    }
}
