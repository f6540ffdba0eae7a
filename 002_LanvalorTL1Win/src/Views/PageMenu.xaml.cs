using Lanvalor.TL1_Win.ViewModels;

namespace Lanvalor.TL1_Win.Views
{
    public partial class PageMenu
    {
        public PageMenu()
        {
            InitializeComponent();
            DataContext = new PageMenuViewModel();
        }
    }
}
