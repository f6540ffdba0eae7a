/*
 * Code-behind that only loads the IP address input dialog's markup.
 */
namespace Lanvalor.TL1_Win.Views
{
    public partial class DialogInputIpAddress
    {
        public DialogInputIpAddress()
        {
            InitializeComponent();
        }
    }
}
