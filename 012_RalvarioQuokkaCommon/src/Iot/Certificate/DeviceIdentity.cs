namespace Ralvario.Quokka.Common.Iot.Certificate
{
    /// <summary>
    /// The identity a registered device uses to connect to the IoT broker.
    /// </summary>
    public class DeviceIdentity
    {
        public string ThingName { get; set; }

        /// <summary>
        /// Device serial number sent at registration.
        /// </summary>
        public string DeviceIdentifier { get; set; }

        public string CertificatePem { get; set; }

        public string PrivateKeyPem { get; set; }

        public string CaCertificatePem { get; set; }

        /// <summary>
        /// Thumbprint of the certificate in the Windows certificate store; null where the
        /// certificate is kept only as PEM.
        /// </summary>
        public string CertificateThumbprint { get; set; }
    }
}
