using NLog;
using System.Windows;

namespace Lanvalor.TL1_Win
{
    /// <summary>
    /// The program's start; its logger is shared by the view models.
    /// </summary>
    public partial class App : Application
    {
        public static Logger logger = LogManager.GetCurrentClassLogger();
    }
}
