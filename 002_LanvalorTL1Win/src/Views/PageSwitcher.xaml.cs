using Lanvalor.TL1_Win.ViewModels;

namespace Lanvalor.TL1_Win.Views
{
    public partial class PageSwitcher
    {
        public PageSwitcher()
        {
            InitializeComponent();
            DataContext = new PageSwitcherViewModel();
        }
    }
}
