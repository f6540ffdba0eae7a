/*
 * Code-behind that only loads the preview lamp mode dialog's markup.
 */
namespace Lanvalor.TL1_Win.Views
{
    public partial class DialogPreviewLampMode
    {
        public DialogPreviewLampMode()
        {
            InitializeComponent();
        }
    }
}
