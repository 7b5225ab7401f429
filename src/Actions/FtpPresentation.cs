/*
 * Supplies the Ftp action's icons: each of the four size properties passes the same ActionFtp
 * resource to the IconHelper method for its size (16, 32, 48 or 64).
 */
using AutoMate.Plugins.UI;
using AutoMate.Resources.Plugins.Ftp;

namespace AutoMate.Plugins.Ftp.UI.Actions
{
    /// <summary>
    /// Interaction logic for the Ftp action.
    /// </summary>
    [ActionPresentationAttribute(Presents = typeof(AutoMate.Plugins.Ftp.Actions.FtpAction))]
    public class FtpPresentation : ActionPresentation
    {
        /// <summary>
        /// All four properties read R.ActionFtp, so changing that resource changes every size at
        /// once.
        /// </summary>
        public override System.Drawing.Icon ActionIcon16
        {
            get { return IconHelper.GetSize16(R.ActionFtp); }
        }

        public override System.Drawing.Icon ActionIcon32
        {
            get { return IconHelper.GetSize32(R.ActionFtp); }
        }

        public override System.Drawing.Icon ActionIcon48
        {
            get { return IconHelper.GetSize48(R.ActionFtp); }
        }

        public override System.Drawing.Icon ActionIcon64
        {
            get { return IconHelper.GetSize64(R.ActionFtp); }
        }
    }

}
