namespace Telvibex.Common.Wpf.Interfaces
{
    /// <summary>
    /// Lets a view model close the window that shows it.
    /// </summary>
    public interface IWinHandling
    {
        void Close();

        void Close(bool? dialogResult);
    }
}
