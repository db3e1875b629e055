// Stand-in for wyDay's AutomaticUpdater control (wyUpdate, namespace wyDay.Controls), which no
// package registry serves. Written from its one caller, 001 SwiftCleanse/MainForm.cs, with only
// the members it uses. It is a plain control that never finds an update: ForceCheckForUpdate
// reports that no update was found. MainForm subscribes none of the control's events, so the
// stand-in declares none.
using System.ComponentModel;
using System.Windows.Forms;

namespace wyDay.Controls
{
    /// <summary>What the updater does when it checks. Only the value the caller uses.</summary>
    public enum UpdateType
    {
        OnlyCheck
    }

    public class AutomaticUpdater : Control, ISupportInitialize
    {
        /// <summary>The form the updater sits on.</summary>
        public Form ContainerForm { get; set; }

        public UpdateType UpdateType { get; set; }

        /// <summary>The extra command line the updater would pass to wyUpdate. Kept as set.</summary>
        public string wyUpdateCommandline { get; set; }

        /// <summary>Checks for an update now. Returns whether a check was started; none is, and no
        /// update is ever found.</summary>
        public bool ForceCheckForUpdate()
        {
            return false;
        }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }
    }
}
