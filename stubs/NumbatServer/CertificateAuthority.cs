using System.Net;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;

namespace NumbatServer;

/// <summary>
/// The cloud's device CA, made at start with .NET's certificate classes: it issues each registered
/// device its client certificate and the broker its server certificate, and the device gets it to
/// trust the broker by.
/// </summary>
public class CertificateAuthority
{
    private readonly X509Certificate2 ca;

    public CertificateAuthority()
    {
        using var key = RSA.Create(2048);
        var request = new CertificateRequest("CN=Numbat stand-in device CA", key, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
        request.CertificateExtensions.Add(new X509BasicConstraintsExtension(true, false, 0, true));
        request.CertificateExtensions.Add(new X509KeyUsageExtension(X509KeyUsageFlags.KeyCertSign | X509KeyUsageFlags.CrlSign, true));
        request.CertificateExtensions.Add(new X509SubjectKeyIdentifierExtension(request.PublicKey, false));
        ca = request.CreateSelfSigned(DateTimeOffset.UtcNow.AddDays(-1), DateTimeOffset.UtcNow.AddYears(10));
    }

    public string CaPem => ca.ExportCertificatePem();

    /// <summary>A device's certificate and private key (PKCS#8), both PEM; the subject is CN=thing name.</summary>
    public (string CertificatePem, string PrivateKeyPem) IssueDevice(string thingName)
    {
        using var key = RSA.Create(2048);
        var cert = Issue("CN=" + thingName, key, "1.3.6.1.5.5.7.3.2", null);
        return (cert.ExportCertificatePem(), key.ExportPkcs8PrivateKeyPem());
    }

    /// <summary>The broker's server certificate for its host name or address, with its key.</summary>
    public X509Certificate2 IssueBroker(string host)
    {
        var names = new SubjectAlternativeNameBuilder();
        if (IPAddress.TryParse(host, out var ip)) names.AddIpAddress(ip); else names.AddDnsName(host);
        var key = RSA.Create(2048);
        return Issue("CN=" + host, key, "1.3.6.1.5.5.7.3.1", names.Build()).CopyWithPrivateKey(key);
    }

    /// <summary>True when the certificate was issued by this CA.</summary>
    public bool Issued(X509Certificate certificate)
    {
        if (certificate == null) return false;
        using var chain = new X509Chain();
        chain.ChainPolicy.TrustMode = X509ChainTrustMode.CustomRootTrust;
        chain.ChainPolicy.CustomTrustStore.Add(ca);
        chain.ChainPolicy.RevocationMode = X509RevocationMode.NoCheck;
        return chain.Build(new X509Certificate2(certificate));
    }

    private X509Certificate2 Issue(string subject, RSA key, string usage, X509Extension names)
    {
        var request = new CertificateRequest(subject, key, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
        request.CertificateExtensions.Add(new X509BasicConstraintsExtension(false, false, 0, false));
        request.CertificateExtensions.Add(new X509EnhancedKeyUsageExtension(new OidCollection { new Oid(usage) }, false));
        request.CertificateExtensions.Add(X509AuthorityKeyIdentifierExtension.CreateFromCertificate(ca, true, false));
        if (names != null) request.CertificateExtensions.Add(names);
        var serial = RandomNumberGenerator.GetBytes(16);
        serial[0] &= 0x7f;
        return request.Create(ca, DateTimeOffset.UtcNow.AddDays(-1), DateTimeOffset.UtcNow.AddYears(1), serial);
    }
}
