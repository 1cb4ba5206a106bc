// Stand-in for the data access of the maker's Velnonor.Licensing.Communications library (its
// certificate data is hidden and not in the tree). It makes a local development certificate
// authority, a server certificate (127.0.0.1, localhost) and a client certificate issued by it on
// first use, keeps them under the licensing data folder and hands them out by resource name.
using System;
using System.IO;
using System.Net;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using Velnonor.Licensing.Logging;

namespace Velnonor.Licensing.Communications
{
    public static class DataManager
    {
        private const string ServerAuthOid = "1.3.6.1.5.5.7.3.1";
        private const string ClientAuthOid = "1.3.6.1.5.5.7.3.2";

        private static readonly object Sync = new object();

        /// <summary>
        /// Folder holding the development certificates.
        /// </summary>
        public static string CertificateFolder => Path.Combine(LicensingFolder.RootFolder, "Certificates");

        public static byte[] ServerGetBytes(string resource) => GetBytes(resource);

        public static string ServerGetString(string resource) => GetString(resource);

        public static byte[] ClientGetBytes(string resource) => GetBytes(resource);

        public static string ClientGetString(string resource) => GetString(resource);

        private static byte[] GetBytes(string resource)
        {
            return File.ReadAllBytes(Path.Combine(EnsureCertificates(), resource));
        }

        private static string GetString(string resource)
        {
            return File.ReadAllText(Path.Combine(EnsureCertificates(), resource));
        }

        /// <summary>
        /// Makes the certificates in a folder of their own and moves it into place in one step,
        /// so that two processes starting together end with one set.
        /// </summary>
        private static string EnsureCertificates()
        {
            var folder = CertificateFolder;
            lock (Sync) {
                if (Directory.Exists(folder)) {
                    return folder;
                }

                Directory.CreateDirectory(LicensingFolder.RootFolder);
                var pending = Path.Combine(LicensingFolder.RootFolder, "Certificates." + Guid.NewGuid().ToString("N"));
                Directory.CreateDirectory(pending);
                try {
                    WriteCertificates(pending);
                    Directory.Move(pending, folder);
                    Log.For(typeof(DataManager)).Information("Development certificates made in {folder}", folder);
                }
                catch (IOException) when (Directory.Exists(folder)) {
                    Directory.Delete(pending, true);
                }

                return folder;
            }
        }

        private static void WriteCertificates(string folder)
        {
            var notBefore = DateTimeOffset.UtcNow.AddDays(-1);
            var notAfter = notBefore.AddYears(10);

            using var caKey = RSA.Create(2048);
            var caRequest = new CertificateRequest("CN=Velnonor Licensing Development CA", caKey, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
            caRequest.CertificateExtensions.Add(new X509BasicConstraintsExtension(true, false, 0, true));
            caRequest.CertificateExtensions.Add(new X509KeyUsageExtension(X509KeyUsageFlags.KeyCertSign | X509KeyUsageFlags.CrlSign, true));
            caRequest.CertificateExtensions.Add(new X509SubjectKeyIdentifierExtension(caRequest.PublicKey, false));
            using var ca = caRequest.CreateSelfSigned(notBefore, notAfter);
            File.WriteAllBytes(Path.Combine(folder, Properties.Resources.ca_cer), ca.Export(X509ContentType.Cert));

            var san = new SubjectAlternativeNameBuilder();
            san.AddIpAddress(IPAddress.Loopback);
            san.AddDnsName("localhost");
            WriteIssued(folder, ca, "CN=localhost", ServerAuthOid, san.Build(),
                Properties.Resources.server_pfx, Properties.Resources.server_pfx_key, notBefore, notAfter);
            WriteIssued(folder, ca, "CN=Velnonor Licensing Client", ClientAuthOid, null,
                Properties.Resources.client_pfx, Properties.Resources.client_pfx_key, notBefore, notAfter);
        }

        private static void WriteIssued(string folder, X509Certificate2 ca, string subject, string usageOid,
            X509Extension subjectAlternativeName, string pfxName, string keyName,
            DateTimeOffset notBefore, DateTimeOffset notAfter)
        {
            using var key = RSA.Create(2048);
            var request = new CertificateRequest(subject, key, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
            request.CertificateExtensions.Add(new X509BasicConstraintsExtension(false, false, 0, true));
            request.CertificateExtensions.Add(new X509KeyUsageExtension(X509KeyUsageFlags.DigitalSignature | X509KeyUsageFlags.KeyEncipherment, true));
            request.CertificateExtensions.Add(new X509EnhancedKeyUsageExtension(new OidCollection { new Oid(usageOid) }, false));
            request.CertificateExtensions.Add(X509AuthorityKeyIdentifierExtension.CreateFromCertificate(ca, true, false));
            if (subjectAlternativeName != null) {
                request.CertificateExtensions.Add(subjectAlternativeName);
            }

            using var issued = request.Create(ca, notBefore, notAfter, RandomNumberGenerator.GetBytes(16));
            using var withKey = issued.CopyWithPrivateKey(key);
            var password = Convert.ToBase64String(RandomNumberGenerator.GetBytes(24));
            File.WriteAllBytes(Path.Combine(folder, pfxName), withKey.Export(X509ContentType.Pfx, password));
            File.WriteAllText(Path.Combine(folder, keyName), password);
        }
    }
}
