namespace Ralvario.UpgradeManager.Models
{
    /// <summary>
    /// Shows the progress of an upgrade run by DownloadProcessor.
    /// </summary>
    public interface IUpdateNotifycation
    {
        /// <summary>
        /// percent runs from 0 to 100; fileName is that of the zip being downloaded.
        /// </summary>
        void DownloadProgressChanged(double percent, string fileName);

        void ShowMessage(string message);

        /// <summary>
        /// Called once at the end of every upgrade, whether it succeeded or not.
        /// </summary>
        void Finish();
    }
}
