using Lanvalor.TL1_Win.ViewModels;

namespace Lanvalor.TL1_Win.Views
{
    public partial class PageNetwork
    {
        public PageNetwork()
        {
            InitializeComponent();
            DataContext = new PageNetworkViewModel();
        }
    }
}
