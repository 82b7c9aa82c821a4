/*
 * View data for an error page; ShowRequestId is false for a null or empty id.
 */
namespace Ralvario.Quokka.Api.Models
{
    public class ErrorViewModel
    {
        public string RequestId { get; set; }

        public bool ShowRequestId => !string.IsNullOrEmpty(RequestId);
    }
}
