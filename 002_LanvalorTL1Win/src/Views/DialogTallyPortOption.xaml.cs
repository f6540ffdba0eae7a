/*
 * Code-behind that only loads the tally port option dialog's markup.
 */
namespace Lanvalor.TL1_Win.Views
{
    public partial class DialogTallyPortOption
    {
        public DialogTallyPortOption()
        {
            InitializeComponent();
        }
    }
}
