/*
 * Code-behind that only loads the about dialog's markup.
 */
namespace Lanvalor.TL1_Win.Views
{
    public partial class AboutDialog
    {
        public AboutDialog()
        {
            InitializeComponent();
        }
    }
}
