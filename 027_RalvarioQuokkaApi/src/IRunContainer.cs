/*
 * Callbacks a host receives for messages, errors, status and configuration changes.
 */
namespace Ralvario.Quokka.Api
{
    public interface IRunContainer
    {
        void ShowMessage(string msg);
        void ShowError(string msg);
        void SeviceStatusChanged();
        void OnConfigChanged();
    }
}
