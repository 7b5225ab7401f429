using System; 

using System.Security.Cryptography; 
using System.IO;
using AutoMate.Utilities.v10;
using AutoMate.Plugins.Ftp.Core;

namespace AutoMate.Plugins.Ftp.UI.Controls
{
    /// <summary>
    /// Class data used for FTP Browser
    /// </summary>
    class FtpData
    {
        private string name;
        private long size;
        private DateTime date;
        private int type;

        /// <summary>
        /// Gets or sets the Ftp item name
        /// </summary>
        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        /// <summary>
        /// Gets or sets the Ftp item size
        /// </summary>
        public long Size
        {
            get { return size; }
            set { size = value; }
        }

        /// <summary>
        /// Gets or sets the Ftp item date
        /// </summary>
        public DateTime Date
        {
            get { return date; }
            set { date = value; }
        }

        /// <summary>
        /// Gets or sets the Ftp item type
        /// </summary>
        /// <remarks> Type can be -1 if 'All Files' item / 0 if Directory / else 1 if file</remarks>
        public int Type
        {
            get { return type; }
            set { type = value; }
        }
    }
}
