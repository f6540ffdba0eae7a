// Stand-in for MaterialDesignThemes' DialogHost (the package is not served here): shows
// DialogContent over its content while IsOpen, and Show completes with the parameter of the
// CloseDialogCommand that closes it.
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace MaterialDesignThemes.Wpf
{
    public class DialogHost : ContentControl
    {
        private static readonly List<DialogHost> LoadedHosts = new List<DialogHost>();

        public static readonly RoutedCommand CloseDialogCommand = new RoutedCommand();

        public static readonly DependencyProperty IsOpenProperty = DependencyProperty.Register(
            nameof(IsOpen), typeof(bool), typeof(DialogHost), new PropertyMetadata(false, OnIsOpenChanged));

        public static readonly DependencyProperty DialogContentProperty = DependencyProperty.Register(
            nameof(DialogContent), typeof(object), typeof(DialogHost));

        private TaskCompletionSource<object> _closed;
        private object _closeParameter;

        static DialogHost()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(DialogHost), new FrameworkPropertyMetadata(typeof(DialogHost)));
        }

        public DialogHost()
        {
            Loaded += (s, e) => LoadedHosts.Add(this);
            Unloaded += (s, e) => LoadedHosts.Remove(this);
            CommandBindings.Add(new CommandBinding(CloseDialogCommand, (s, e) =>
            {
                _closeParameter = e.Parameter;
                IsOpen = false;
                e.Handled = true;
            }));
        }

        public object Identifier { get; set; }

        public bool IsOpen
        {
            get { return (bool)GetValue(IsOpenProperty); }
            set { SetValue(IsOpenProperty, value); }
        }

        public object DialogContent
        {
            get { return GetValue(DialogContentProperty); }
            set { SetValue(DialogContentProperty, value); }
        }

        public static Task<object> Show(object content, object dialogIdentifier)
        {
            var host = LoadedHosts.Single(h => Equals(h.Identifier, dialogIdentifier));
            host.DialogContent = content;
            // Here, Show on a host that is already open gives it a new pending task, and the
            // earlier task never completes. MaterialDesignThemes instead throws
            // InvalidOperationException when the host is already open.
            host._closed = new TaskCompletionSource<object>();
            host._closeParameter = null;
            host.IsOpen = true;
            return host._closed.Task;
        }

        private static void OnIsOpenChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var host = (DialogHost)d;
            if (!(bool)e.NewValue && host._closed != null)
            {
                var closed = host._closed;
                host._closed = null;
                closed.SetResult(host._closeParameter);
            }
        }
    }

    /// <summary>
    /// This class is empty here. MaterialDesignThemes' version carries the close parameter and the
    /// session, and lets a handler cancel the closing.
    /// </summary>
    public class DialogClosingEventArgs : RoutedEventArgs
    {
    }
}
