// Stand-in for UnityEngine.Networking.CertificateHandler (engine stand-in; see README): when a
// request has one, it decides whether the server's certificate is accepted.
using System;

namespace UnityEngine.Networking
{
    public class CertificateHandler : IDisposable
    {
        protected virtual bool ValidateCertificate(byte[] certificateData)
        {
            return false;
        }

        internal bool Validate(byte[] certificateData)
        {
            return ValidateCertificate(certificateData);
        }

        public void Dispose()
        {
        }
    }
}
