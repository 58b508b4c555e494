using System;
using DeviceBase.Data;

namespace DeviceBase.PacketPart
{
    /// <summary>
    /// Reads (or writes) one item at pos in paket and leaves pos after it; used instead of the
    /// type's own coding. A decoder also sets value.valid.
    /// </summary>
    public delegate void DelegateDataItemExtra(byte[] paket, UInt16 dataLength, ref Int32 pos, CmdDataInfoItem item, ref DevDataValueBase value);

    public delegate void DelegateCmdData(DataFromDevice data);

    /// <summary>
    /// One item of a command. The first constructor argument (info) is kept; coding does not use it.
    /// </summary>
    public class CmdDataInfoItem
    {
        public int info;
        public EnumDevDataValueType valueType;
        public string name;
        public DelegateDataItemExtra decoder;

        public CmdDataInfoItem(int info, EnumDevDataValueType valueType, string name, DelegateDataItemExtra decoder)
        {
            this.info = info;
            this.valueType = valueType;
            this.name = name;
            this.decoder = decoder;
        }
    }

    /// <summary>
    /// Item of a command to the device; its value takes the command's name.
    /// </summary>
    public class CmdDataHighToLowItem : CmdDataInfoItem
    {
        public int defaultValue;
        public DelegateDataItemExtra encoder;

        public CmdDataHighToLowItem(int info, EnumDevDataValueType valueType, int defaultValue, DelegateDataItemExtra encoder, DelegateDataItemExtra decoder)
            : base(info, valueType, null, decoder)
        {
            this.defaultValue = defaultValue;
            this.encoder = encoder;
        }
    }

    /// <summary>
    /// Item of a packet from the device.
    /// </summary>
    public class CmdDataLowToHighItem : CmdDataInfoItem
    {
        public CmdDataLowToHighItem(int info, EnumDevDataValueType valueType, string name, DelegateDataItemExtra extra = null)
            : base(info, valueType, name, extra)
        {
        }
    }

    public class CmdDataBase
    {
        public string name;
        public byte code;
        public int info;
        public CmdDataInfoItem[] items;

        public CmdDataBase(string name, byte code, int info, CmdDataInfoItem[] items)
        {
            this.name = name;
            this.code = code;
            this.info = info;
            this.items = items;
        }
    }

    /// <summary>
    /// Command to the device (AddCmd); a reply with its code is decoded with its items. The two
    /// delegates are kept for the device class; the base does not call them.
    /// </summary>
    public class CmdDataHighToLow : CmdDataBase
    {
        public DelegateCmdData delegate1, delegate2;

        public CmdDataHighToLow(string name, byte code, DelegateCmdData delegate1, DelegateCmdData delegate2, int info, params CmdDataHighToLowItem[] items)
            : base(name, code, info, items)
        {
            this.delegate1 = delegate1;
            this.delegate2 = delegate2;
        }
    }

    /// <summary>
    /// Packet the device sends on its own (AddCmdUR). The delegate is kept; the base does not call it.
    /// </summary>
    public class CmdDataLowToHigh : CmdDataBase
    {
        public DelegateCmdData delegate1;

        public CmdDataLowToHigh(string name, byte code, int info, DelegateCmdData delegate1, params CmdDataLowToHighItem[] items)
            : base(name, code, info, items)
        {
            this.delegate1 = delegate1;
        }
    }
}
