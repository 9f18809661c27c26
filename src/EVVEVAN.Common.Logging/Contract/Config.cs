using System.Configuration;

namespace EVVEVAN.Common.Logging.Domain
{
    /// <summary>
    /// Configuration
    /// </summary>
    public static class Config
    {
        /// <summary>
        /// Mail end point url. If none was applied to this configuration value, the default is returned
        /// </summary>
        public static string MailServiceEndPoint = ConfigurationManager.AppSettings["MailServiceEndPoint"] ?? "http://mailservice.example/EVVEVAN/EVVEVAN.Common/EVVEVAN.Common.Logging.WcfService/MailServiceContract.svc";
    }
}
