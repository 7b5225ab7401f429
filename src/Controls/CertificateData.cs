/*
 * Holds five settable values for one row on the Certificates page: four display strings and an
 * untyped Tag object. Each property reads and writes its own backing field with no checks, so null
 * or any text is accepted.
 */
using System.Security.Cryptography; 
using AutoMate.Utilities.v10;
using AutoMate.Plugins.Ftp.Core;


namespace AutoMate.Plugins.Ftp.UI.Controls
{
    /// <summary>
    /// Class data used by the Certificates page
    /// </summary>
    public class CertificateData
    {
        private string issuedTo;
        private string issuedBy;
        private string expirationDate;
        private string serialNo;
        private object tag;

        public string IssuedTo
        {
            get { return issuedTo; }
            set { issuedTo = value; }
        }
        public string IssuedBy
        {
            get { return issuedBy; }
            set { issuedBy = value; }
        }
        public string ExpirationDate
        {
            get { return expirationDate; }
            set { expirationDate = value; }
        }
        public string SerialNo
        {
            get { return serialNo; }
            set { serialNo = value; }
        }

        /// <summary>
        /// Tag can carry any object alongside the displayed strings; nothing here reads or casts
        /// it.
        /// </summary>
        public object Tag
        {
            get { return tag; }
            set { tag = value; }
        }
    }
}
