/*
 * Declares a type implementing System.Net.ICertificatePolicy, the interface
 * ServicePointManager.CertificatePolicy accepts; its CheckValidationResult decides whether a
 * server certificate is accepted for a request.
 */
namespace CalreVik
{
    using System.CodeDom.Compiler;
    using System.Net;
    using System.Net.Security;
    using System.Security.Cryptography.X509Certificates;
    using System.Web.Services;
    using MonoTouch.Foundation;
    using MonoTouch.UIKit;

    public partial class HttpWebRequestClientCertificateTest : System.Net.ICertificatePolicy
    {
        public HttpWebRequestClientCertificateTest()
        {
        }

        /// <summary>
        /// Accepts the certificate only when the runtime found no problem with it.
        /// </summary>
        public bool CheckValidationResult(ServicePoint srvPoint, X509Certificate certificate, WebRequest request, int certificateProblem)
        {
            return certificateProblem == 0;
        }
    }
}
