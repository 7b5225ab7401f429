// Stand-in for the SecureBlackbox library: only the members the plug-in calls.
// It holds no licence key and accepts none: SetLicenseKey always refuses with a licence error.
namespace SBUtils
{
    using System;

    public class ELicenseError : Exception
    {
        public ELicenseError(string message)
            : base(message)
        {
        }
    }

    public static class __Global
    {
        public static void SetLicenseKey(string key)
        {
            throw new ELicenseError("The SecureBlackbox licence key is not valid.");
        }
    }
}

namespace SBX509
{
    using System;
    using System.Security.Cryptography.X509Certificates;

    public class TElX509Name
    {
        private readonly string commonName;

        public TElX509Name(string commonName)
        {
            this.commonName = commonName;
        }

        public string CommonName
        {
            get { return commonName; }
        }
    }

    public class TElX509Certificate
    {
        private X509Certificate2 certificate;

        public TElX509Certificate()
        {
        }

        public TElX509Certificate(X509Certificate2 certificate)
        {
            this.certificate = certificate;
        }

        /// <summary>
        /// This stub ignores copyPrivateKey, whereas in SecureBlackbox the flag decides whether the
        /// private key is copied along with the certificate.
        /// </summary>
        public void Clone(TElX509Certificate target, bool copyPrivateKey)
        {
            target.certificate = new X509Certificate2(certificate);
        }

        public TElX509Name SubjectName
        {
            get { return new TElX509Name(certificate.GetNameInfo(X509NameType.SimpleName, false)); }
        }

        public TElX509Name IssuerName
        {
            get { return new TElX509Name(certificate.GetNameInfo(X509NameType.SimpleName, true)); }
        }

        public DateTime ValidTo
        {
            get { return certificate.NotAfter; }
        }

        /// <summary>Gets the serial number, most significant byte first, as it is printed.</summary>
        public byte[] SerialNumber
        {
            get
            {
                byte[] serial = certificate.GetSerialNumber();
                Array.Reverse(serial);
                return serial;
            }
        }

        public IntPtr CertHandle
        {
            get { return certificate.Handle; }
        }
    }
}

namespace SBCustomCertStorage
{
    using System.Collections.Generic;
    using SBX509;

    public class TElCustomCertStorage
    {
        protected readonly List<TElX509Certificate> certificates = new List<TElX509Certificate>();

        public virtual int Count
        {
            get { return certificates.Count; }
        }

        public TElX509Certificate get_Certificates(int index)
        {
            return certificates[index];
        }
    }
}

namespace SBWinCertStorage
{
    using System.Collections.Generic;
    using System.Security.Cryptography.X509Certificates;
    using SBCustomCertStorage;
    using SBX509;

    /// <summary>The current user's system stores named in SystemStores, read once through X509Store.</summary>
    public class TElWinCertStorage : TElCustomCertStorage
    {
        private readonly List<string> systemStores = new List<string>();

        public List<string> SystemStores
        {
            get { return systemStores; }
        }

        public override int Count
        {
            get
            {
                if (certificates.Count > 0)
                {
                    return certificates.Count;
                }
                foreach (string storeName in systemStores)
                {
                    using (X509Store store = new X509Store(storeName, StoreLocation.CurrentUser))
                    {
                        store.Open(OpenFlags.ReadOnly);
                        foreach (X509Certificate2 certificate in store.Certificates)
                        {
                            certificates.Add(new TElX509Certificate(certificate));
                        }
                    }
                }
                return certificates.Count;
            }
        }
    }
}
