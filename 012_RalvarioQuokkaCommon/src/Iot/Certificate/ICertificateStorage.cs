namespace Ralvario.Quokka.Common.Iot.Certificate
{
    /// <summary>
    /// Keeps the IoT device identity (certificate, private key, CA) on this machine.
    /// </summary>
    public interface ICertificateStorage
    {
        /// <summary>
        /// Saves the whole identity, replacing the one saved before; false on failure.
        /// </summary>
        bool SaveDeviceIdentity(DeviceIdentity deviceIdentity);

        /// <summary>
        /// The saved identity, or null when none is saved or it cannot be read.
        /// </summary>
        DeviceIdentity LoadDeviceIdentity();
    }
}
