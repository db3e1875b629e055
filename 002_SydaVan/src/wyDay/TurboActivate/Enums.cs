using System;

namespace wyDay.TurboActivate
{
    // ReSharper disable once InconsistentNaming
    // ReSharper disable once UnusedMember.Global
    #region enums
    [Flags]
    // ReSharper disable once InconsistentNaming
    public enum TA_Flags : uint
    {
        TA_SYSTEM = 0x0001,
        TA_USER = 0x0002,
        TA_DISALLOW_VM = 0x0004,
        TA_UNVERIFIED_TRIAL = 0x0010,
        TA_VERIFIED_TRIAL = 0x0020
    }

    // ReSharper disable once InconsistentNaming
    [Flags]
    public enum TA_DateCheckFlags : uint
    {
        TA_HAS_NOT_EXPIRED = 0x0001
    }

    /// <summary>
    /// Explicit values fix each result to its number whatever the declaration order.
    /// </summary>
    public enum IsGenuineResult
    {
        Genuine = 0,
        GenuineFeaturesChanged = 1,
        NotGenuine = 2,
        NotGenuineInVM = 3,
        InternetError = 4,
        Revoked = 5,
        InternetDelayed = 6
    }
    #endregion
}
