using Lanvalor.TL1_Win.ViewModels;

namespace Lanvalor.TL1_Win.Views
{
    public partial class PageUpdate
    {
        public PageUpdate()
        {
            InitializeComponent();
            DataContext = new PageUpdateViewModel();
        }
    }
}
