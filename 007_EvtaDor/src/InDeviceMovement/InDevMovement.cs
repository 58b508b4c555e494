/*
 * Defines a USB movement input device by registering its command table: two writable single-byte
 * settings sent to the device and three reports received from it. Each report starts with a
 * relative time and a 3D point. Opening the device copies the averaging settings from the setup
 * into three per-axis averagers in deviceData. ExtraMovementIn decodes the point field of each
 * report and keeps the raw values while the configuration dialog is visible. It then passes the
 * values through the averagers unless averaging is None.
 */
using System;
using System.IO.Ports;

using CommunBase;
using CommunUSB;
using ProtocolAsciiHex;
using DeviceBase;
using DeviceBase.Data;

using DeviceBase.PacketPart;

namespace InDeviceMovement
{
    class InDevMovement : DevSetupThreatCommunProtocolBase<SetupDevMovement, DlgConfiguration, DataDevMovement, StateDevSetupThreatCommunProtocolBase, CommunUSB.CommunOut, ProtocolAsciiHex.ProtocolOut>
    {
        /// <summary>
        /// Command codes as bytes: 0x0B and 0x0C identify settings written to the device, and
        /// 0x81–0x83 identify the three report layouts it sends.
        /// </summary>
        private enum EnumCmds : byte
        {
            None = 0,
            Speed = 0x0B,
            Range = 0x0C,
            ValueButtonsNone = 0x81,
            ValueButtonsSwitches = 0x82,
            ValueButtonsAnalog = 0x83
        }

        public InDevMovement()
        {
            nameDevice = "InDevMovement";

            AddCmd(new CmdDataHighToLow(InOutDevice.DevInCmdNames.Speed,					(byte)EnumCmds.Speed,		null,	null,	0,
				new CmdDataHighToLowItem(								
					3,	EnumDevDataValueType.RW | EnumDevDataValueType.U8,				2,	null,	null		) 
			)); 

            AddCmd(new CmdDataHighToLow(InOutDevice.DevInCmdNames.Range,					(byte)EnumCmds.Range,		null,	null,	0,
				new CmdDataHighToLowItem(								
					3,	EnumDevDataValueType.RW | EnumDevDataValueType.I8,				1,	null,	null		) 
			)); 


            // The three reports share the time and point fields and differ only in their tail:
            // nothing, one byte of switch bits, or two signed switch bytes.
            AddCmdUR(new CmdDataLowToHigh(InOutDevice.DevOutCmdNames.ComplexButtonsNone,(byte)EnumCmds.ValueButtonsNone,					0,	null,
				new CmdDataLowToHighItem(								
					2,	EnumDevDataValueType.RO | EnumDevDataValueType.U8,				"RelativeTime"			),
				new CmdDataLowToHighItem(								
					2,	EnumDevDataValueType.RO | EnumDevDataValueType.Point3D,			"Point3D" 			,
						ExtraMovementIn														)
			));

            AddCmdUR(new CmdDataLowToHigh(InOutDevice.DevOutCmdNames.ComplexButtonsSwitches,(byte)EnumCmds.ValueButtonsSwitches,		0,	null,
				new CmdDataLowToHighItem(								
					2,	EnumDevDataValueType.RO | EnumDevDataValueType.U8,				"RelativeTime"			),
				new CmdDataLowToHighItem(								
					2,	EnumDevDataValueType.RO | EnumDevDataValueType.Point3D,			"Point3D" 			,
						ExtraMovementIn														),
				new CmdDataLowToHighItem(								
					1,	EnumDevDataValueType.RO | EnumDevDataValueType.U8Bitfield,		"Switches"				)
			));

            AddCmdUR(new CmdDataLowToHigh(InOutDevice.DevOutCmdNames.ComplexButtonsAnalog,(byte)EnumCmds.ValueButtonsAnalog,			0,	null,
				new CmdDataLowToHighItem(								
					2,	EnumDevDataValueType.RO | EnumDevDataValueType.U8,				"RelativeTime"			),
				new CmdDataLowToHighItem(								
					2,	EnumDevDataValueType.RO | EnumDevDataValueType.Point3D,			"Point3D" 			,
						ExtraMovementIn														),
				new CmdDataLowToHighItem(								
					1,	EnumDevDataValueType.RO | EnumDevDataValueType.I8,				"Switch0" 			),
				new CmdDataLowToHighItem(								
					1,	EnumDevDataValueType.RO | EnumDevDataValueType.I8,				"Switch1"				)
			));

            useThreat = true;

            devDirInputDefStartStop = true;
            devDirOutputDefStartStop = false;
        }

        protected override DeviceResult IntOpen()
        {
            // A second open returns success without reapplying the averaging settings.
            if (StateThis.IsOpen) return DeviceResult.EResSetted;
            DeviceResult resBase = base.IntOpen();
            // Averagers are configured only after the base open has succeeded; any other base
            // result is returned unchanged.
            if (resBase != DeviceResult.EResSetted) return resBase;

            deviceData.prumerX.Items = setup.Items.everageItemsX;
            deviceData.prumerY.Items = setup.Items.everageItemsY;
            deviceData.prumerZ.Items = setup.Items.everageItemsZ;
            deviceData.prumerX.Type = deviceData.prumerY.Type = deviceData.prumerZ.Type = setup.Items.everageType;

            return DeviceResult.EResSetted;
        }

        protected void ExtraMovementIn(byte[] paket, UInt16 dataLength, ref Int32 pos, CmdDataInfoItem cmdDataInfoItem, ref DevDataValueBase devValueBase)
        {
            DevDataValuePoint3DInt16 devDataValuePoint3DInt16 = (DevDataValuePoint3DInt16)devValueBase;

            UInt16 valueTemp;

            // Each axis is two bytes, high byte first, read from
            // protocolDataReceived.paketInValues rather than from the paket argument. For example,
            // bytes 0x01, 0x2C give 0x100*1 + 0x2C = 300 before the 10-bit conversion. C#
            // evaluates operands left to right, so the first pos++ reads the high byte, and the
            // three axes advance pos by six.
            const int cRozsCislo = 0x100;

            valueTemp = (UInt16)(cRozsCislo * protocolDataReceived.paketInValues[pos++] + protocolDataReceived.paketInValues[pos++]);
            devDataValuePoint3DInt16.valueX = EvtaDor.Binary.Binary01.TwosComplement10bits(valueTemp);

            valueTemp = (UInt16)(cRozsCislo * protocolDataReceived.paketInValues[pos++] + protocolDataReceived.paketInValues[pos++]);
            devDataValuePoint3DInt16.valueY = EvtaDor.Binary.Binary01.TwosComplement10bits(valueTemp);

            valueTemp = (UInt16)(cRozsCislo * protocolDataReceived.paketInValues[pos++] + protocolDataReceived.paketInValues[pos++]);
            devDataValuePoint3DInt16.valueZ = EvtaDor.Binary.Binary01.TwosComplement10bits(valueTemp);

            // The unaveraged values are saved here, before the averaging below overwrites the
            // point.
            if (IsCfgDlgVisible)
            {
                deviceData.originalX = devDataValuePoint3DInt16.valueX;
                deviceData.originalY = devDataValuePoint3DInt16.valueY;
                deviceData.originalZ = devDataValuePoint3DInt16.valueZ;
            }

            // With None, the decoded values are stored as they are.
            if (setup.Items.everageType != EvtaDor.Math.EnumEverageType.None)
            {
                devDataValuePoint3DInt16.valueX = (Int16)deviceData.prumerX.NextValue(devDataValuePoint3DInt16.valueX);
                devDataValuePoint3DInt16.valueY = (Int16)deviceData.prumerY.NextValue(devDataValuePoint3DInt16.valueY);
                devDataValuePoint3DInt16.valueZ = (Int16)deviceData.prumerZ.NextValue(devDataValuePoint3DInt16.valueZ);
            }

            devValueBase.valid = true;
        }

    }
}
