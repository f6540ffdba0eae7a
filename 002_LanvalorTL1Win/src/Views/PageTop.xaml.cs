/*
 * Builds the top page from its markup and binds it to a new PageTopViewModel.
 */
using Lanvalor.TL1_Win.ViewModels;

namespace Lanvalor.TL1_Win.Views
{
    public partial class PageTop
    {
        public PageTop()
        {
            InitializeComponent();
            DataContext = new PageTopViewModel();
        }
    }
}
