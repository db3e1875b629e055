using System;

namespace wyDay.TF
{
    public delegate void LeaseCallbackHandler(object sender, StatusArgs e);

    #region enums
    // ReSharper disable once InconsistentNaming
    [Flags]
    public enum TF_Flags : uint
    {
        TF_SYSTEM = 0x0001,
        TF_USER = 0x0002
    }

    // ReSharper disable once InconsistentNaming
    [Flags]
    public enum TF_DateCheckFlags : uint
    {
        TF_HAS_NOT_EXPIRED = 0x0001
    }

    // ReSharper disable once InconsistentNaming
    // ReSharper disable once UnusedMember.Global
    public enum TF_LeaseStatus : uint
    {
        TF_CB_EXPIRED,
        TF_CB_EXPIRED_INET,
        TF_CB_FEATURES_CHANGED
    }
    #endregion
}
