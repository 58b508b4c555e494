/*
 * Links a movement sensor to a generic task and hands its events on to virtual hooks that derived
 * tasks override. The constructor subscribes to the link's info, data and button events.
 * TaskOnInit calls EverageSet on the shared moveData and starts the device, and TaskOnClose stops
 * it. Button presses are sorted by hold time into commands and posted to the UI dispatcher.
 * moveData is shared by sample processing, zero capture and range calibration.
 */
using System;

using SensorsBaseApp;
using SensorsBaseApp.Commun;
using SensorsBaseApp.Data;
using static SensorsBaseApp.SensorsForApp;

using System.Windows;
using Framework = FrameworkClasses;
using System.Diagnostics;
using FrameworkClasses.TaskBase;
using WindowsRehabMovement.Data;

namespace WindowsRehabMovement
{
	public partial class TaskMoveClassBase<S, P> : TaskClassBase<S, P>
		where S : TaskSetupBase, new()
		where P : TaskParamsBase, new()
	{

		#region 1.1.2. Объявление внутренних переменных и объектов
		protected EnumDataToTask dataToTask = EnumDataToTask.None;

		protected EnumSensorsAction SensorsActions = EnumSensorsAction.None;
		protected SensorsCommunBase<DataMovement> sensorsCommun = 
			new SensorsCommunBase<DataMovement>();
		protected DataMovement moveData = new DataMovement();

		protected bool calibRangeFomTaskYes = false;
		protected double calibZeroPitch = 0;
		protected double calibZeroRoll = 0;
		protected double calibZeroHeading = 0;

		#endregion

		#region 1.1.3. Конструктор
		public TaskMoveClassBase()
		{
			// The handlers are attached in the constructor, which runs before TaskOnInit starts
			// the device, so events from the first samples already reach them.
			sensorsCommun.OnInfoFromDevice += OnInfoFromDevice;
			sensorsCommun.OnDataFromDevice += OnDataFromDevice;
			sensorsCommun.OnButtonFromDevice += OnButtonFromDevice;
			// one sensor streams by itself; a task that polls sets its own
			sensorsCommun.ReceiveOnly = true;
		}
		#endregion

		#region 1.1.4. Старт, инициализация/останов
		/// <summary>
		/// Инициализация задачи
		/// </summary>
		protected override void TaskOnInit()
		{
			moveData.EverageSet();
			sensorsCommun.DeviceStart();
		}

		/// <summary>
		/// Останов/завершение работы
		/// </summary>
		protected override void TaskOnClose()
		{
			sensorsCommun.DeviceStop();
		}
		#endregion

		#region 1.1.5.События от "устройства"
		private void OnInfoFromDevice(DataDevice<DataMovement> dataDevice)
		{
			OnInfoToTask(dataDevice);
		}
		protected virtual void OnInfoToTask(DataDevice<DataMovement> dataDevice) { }

		protected virtual void OnDataToTaskSimple() { }
		protected virtual void OnDataToTaskComplex(DataDevice<DataMovement> dataDevice) { }
		#endregion

		private void OnButtonFromDevice(DataButtons dataButtons)
		{
			ButtonEvent buttonEvent = new ButtonEvent();
			buttonEvent.address = dataButtons.address;
			buttonEvent.ident = dataButtons.ident;
			buttonEvent.timeActive = dataButtons.timeActive;
			// The hold time picks the command. Suppose buttonStartTimeTo is 500 and
			// buttonCalibTimeFrom is 2000. Then 300 gives TaskLogic1, 2500 gives TaskLogic2, and
			// 1000, 500 or 2000 keep None. A press that stays None is still posted.
			if (buttonEvent.timeActive < Setup.Items.buttonStartTimeTo)
			{
				buttonEvent.cmdType = SensorsDataConsts.EnumCommandType.TaskLogic1;
			}
			else if (buttonEvent.timeActive > Setup.Items.buttonCalibTimeFrom)
			{
				buttonEvent.cmdType = SensorsDataConsts.EnumCommandType.TaskLogic2;
			}
			// Device callbacks arrive off the UI thread, so the command is posted to the WPF
			// dispatcher, each press with its own event.
			Application.Current.Dispatcher
				.BeginInvoke((Action)delegate
				{
					OnCmdToTask(buttonEvent);
				});
		}
		public class ButtonEvent
		{
			public int address = 0;
			public int ident = 0;
			public int timeActive = 0;
			public SensorsDataConsts.EnumCommandType cmdType = 
				SensorsDataConsts.EnumCommandType.None;
			/// <summary>
			/// Puts every field back to the same defaults as the field initializers.
			/// </summary>
			public void Reset()
			{
				address = ident = timeActive = 0;
				cmdType = SensorsDataConsts.EnumCommandType.None;
			}
		}
		protected virtual void OnCmdToTask(ButtonEvent buttonEvent) { }


		protected void CalibRangeFromTask(bool end = false)
		{
			// With end set, this only switches off a calibration that is running. If none is
			// running, it returns before touching the button state.
			if (end && !calibRangeFomTaskYes)
			{
				return;
			}
			if (end)
			{
				calibRangeFomTaskYes = false;
			}
			else
			{
				// Without end, each call toggles the calibration, so a first call starts it and a
				// second call stops it.
				calibRangeFomTaskYes = !calibRangeFomTaskYes;
			}
			// The CalibRange button shows Press while calibration runs and Plain otherwise, so its
			// look follows the flag.
			iFramework
				.ControlButtonsState(
				calibRangeFomTaskYes ?
					Framework.Common.EnumControlButtonState.Press :
					Framework.Common.EnumControlButtonState.Plain,
				"CalibRange", "CalibRange");
			if (calibRangeFomTaskYes)
			{
				// Calibration receives moveData by reference, the same object that
				// DataSimpleProcess later passes to Process.
				Calibration.CalibRange01.Start(ref moveData);
			}
			else
			{
				Calibration.CalibRange01.End();
				// Clears the text that Process kept writing while calibration was active.
				infoItemTextGlobal.Value = null;
			}
		}
		protected void CalibZeroFromTask()
		{
			// The current Pitch and Roll become the zero reference, and the CalibRange01Yes setup
			// flag is set.
			calibZeroPitch = moveData.Pitch;
			calibZeroRoll = moveData.Roll;
			Setup.Items.CalibRange01Yes = true;
		}

		void DataSimpleProcess()
		{
			// The task hook runs first. After it, while range calibration is active, each sample's
			// Process result replaces the global info text.
			OnDataToTaskSimple();
			if (Calibration.CalibRange01.Yes)
			{
				infoItemTextGlobal.Value = Calibration.CalibRange01.Process(ref moveData);
			}
		}
		#region 1.1.6. Внутренние константы и перечисления
		protected enum EnumDataToTask
		{
			None,
			Simple,
			Complex,
		}
		protected enum EnumSensorsAction : uint
		{
			/// <summary>
			/// The values are powers of two, so actions can be combined with bitwise OR. The uint
			/// base leaves room up to 0x80000000.
			/// </summary>
			None = 0,
			OnDataMoveDeg = 1,
			OnDataMove01 = 2,
			OnCmd = 4,
			CalibYes = 8,
			AccelMagn = 0x10, ActivateRollCalib = 0x20, ActivateYawCalib = 0x40, ConfiguredSensor2D = 0x80,
			ConfiguredSensor3D = 0x100, DataInfoTask = 0x200, DeactivatePitchCalib = 0x400, GetData1 = 0x800,
			GetData2 = 0x1000, MovePitch = 0x2000, MoveRollAngle = 0x4000, MoveZAcceler = 0x8000,
			ProvideDataToTask = 0x10000, SensorAccelBad = 0x20000, SensorAccelConnected = 0x40000,
			SensorAccelDataMove = 0x80000, SetResolution1 = 0x100000, SetResolution2 = 0x200000, Settings = 0x400000,
			Xxx2001 = 0x800000, rotationAndAccelerationTask64 = 0x1000000,
		};
		#endregion
	}
}
