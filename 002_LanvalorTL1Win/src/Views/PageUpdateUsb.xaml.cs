/*
 * Builds the USB update page from its markup and gives it a new PageUpdateUsbViewModel as its
 * binding source.
 */
using Lanvalor.TL1_Win.ViewModels;

namespace Lanvalor.TL1_Win.Views
{
    public partial class PageUpdateUsb
    {
        public PageUpdateUsb()
        {
            InitializeComponent();
            DataContext = new PageUpdateUsbViewModel();
        }
    }
}
