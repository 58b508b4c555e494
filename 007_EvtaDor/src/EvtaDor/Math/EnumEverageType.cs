/*
 * Averaging modes; the movement device skips averaging only when None is selected.
 */
using System;

namespace EvtaDor.Math
{
    public enum EnumEverageType
    {
        None = 0,
        Simple = 1
    }
}
