namespace Ralvario.Quokka.Common.Iot.Certificate
{
    /// <summary>
    /// One named certificate with its private key, as read back from storage.
    /// </summary>
    public class CertificateData
    {
        public string CertificateName { get; set; }

        public string CertificatePem { get; set; }

        /// <summary>
        /// Null when no key is stored beside the certificate.
        /// </summary>
        public string PrivateKeyPem { get; set; }

        public DateTime CreatedAt { get; set; }

        public string Subject { get; set; }
    }
}
