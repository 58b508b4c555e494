/*
 * Per-device movement state: raw X, Y and Z readings plus one averager per axis, created
 * pass-through with 20-value windows.
 */
using DeviceBase.Data;
using DeviceBase;
using EvtaDor.Math;

namespace InDeviceMovement
{
    class DataDevMovement : DataDevSetupThreatCommunProtocolBase
    {
        public short originalX = 0, originalY = 0, originalZ = 0;

        public Everage prumerX = new Everage(EnumEverageType.None, 20);
        public Everage prumerY = new Everage(EnumEverageType.None, 20);
        public Everage prumerZ = new Everage(EnumEverageType.None, 20);

    }
}
