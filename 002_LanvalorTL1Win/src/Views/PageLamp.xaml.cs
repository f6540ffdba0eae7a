using Lanvalor.TL1_Win.ViewModels;

namespace Lanvalor.TL1_Win.Views
{
    public partial class PageLamp
    {
        public PageLamp()
        {
            InitializeComponent();
            DataContext = new PageLampViewModel();
        }
    }
}
