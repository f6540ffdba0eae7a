namespace Lanvalor.TL1_Win.Views
{
    /// <summary>
    /// The pages in the order of MainWindow._uriList, which JumpPage indexes with this value.
    /// </summary>
    public enum PageMode
    {
        Top,
        Menu,
        Switcher,
        Lamp,
        Network,
        Update,
        UpdateUsb,
        UpdateUsbDirect,
    }
}
