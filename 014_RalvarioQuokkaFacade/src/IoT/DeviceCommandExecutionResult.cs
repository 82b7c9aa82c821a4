/*
 * Holds the outcome that a device command handler fills in and returns: whether it succeeded, its
 * status text, any error or JSON result, the payload size and its timing.
 */
using System;

namespace Ralvario.Quokka.Facade.IoT
{
    public class DeviceCommandExecutionResult
    {
        public string CommandId { get; set; }
        public bool Success { get; set; }
        public string Status { get; set; }
        public string ErrorMessage { get; set; }
        public string ResultJson { get; set; }
        public long TotalSize { get; set; }
        public DateTime StartTime { get; set; }
        public DateTime EndTime { get; set; }
    }
}
