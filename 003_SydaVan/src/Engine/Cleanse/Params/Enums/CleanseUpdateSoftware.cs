/*
 * Declares two serializable enums, Update and UpdateType, each numbered implicitly from zero.
 */
using System;

namespace SydaVan.Engine.Cleanse.Params.Enums
{
    [Serializable]
    public enum Update
    {
        Live,
        Beta,
        Local
    }

    [Serializable]
    public enum UpdateType
    {
        Automatic,
        Manual
    }
}
