using System.Drawing;

namespace DalsaVio.Controls.GroupBox
{
    /// <summary>
    /// Lets hosted content report its own size to a NoScrollGroupBox instead of being measured by
    /// the host.
    /// </summary>
    public interface IResizableGroupBoxControl
    {
        /// <summary>
        /// When this control is hosted inside a <see cref="NoScrollGroupBox"/> a call
        /// to this method will be performed prior to performing autoscaling.
        /// This interface should only be used if this control can resize itself
        /// based on proposed control. 
        /// <see cref="System.Drawing.Size.Empty"/> cab be passed as 
        /// proposed size. If so, the <see cref="NoScrollGroupBox"/>
        /// will calculate the preferred size automatically.
        /// </summary>
        /// <param name="proposedSize"></param>
        /// <returns></returns>
        Size GetPreferredSize(Size proposedSize);
    }

}
