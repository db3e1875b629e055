/* @@ ------------------------------
 * | WARNING: Don't rename the enums,
 * |	just the TF_ prefix. Otherwise
 * |	you'll have to update the dlls.
 * @@ --------------------------- */

using System;

namespace wyDay.TF
{
   /* @@ -------------------------
    * | TF_Flags enum
    * @@ ------------------- */ 

    [Flags]
    public enum TF_Flags : uint
    {
        /// <summary>
        /// The bits combine. Each value must stay a single distinct bit.
        /// </summary>
        TF_SYSTEM = 0x00000001,
        TF_USER = 0x00000002
    }

    
    /* @@ ------------------------
     * | TF_DateCheckFlags
     * @@ ------------------ */ 

    [Flags]
    public enum TF_DateCheckFlags : uint
    {
        /// <summary>
        /// Flag bit for date checks.
        /// </summary>
        TF_HAS_NOT_EXPIRED = 0x00000001
    }
}
