using System;
using System.Windows.Threading;

using SensorsBaseApp.Data;

using FrameworkClasses.Common;
using FrameworkClasses.TaskBase;
using WindowsRehabMovement.Data;

namespace WindowsRehabMovement
{
	public partial class TaskMoveClassBase<S, P>
	{
		#region 1.1.5. Data od "zarizeni"
		/// <summary>
		/// Receive thread: a Complex task takes the whole device data itself; otherwise the sample of the one
		/// sensor is averaged, turned into angles and the -1..1 range, and handed to the task on the UI thread.
		/// </summary>
		private void OnDataFromDevice(DataDevice<DataMovement> dataDevice)
		{
			if (dataToTask == EnumDataToTask.Complex)
			{
				OnDataToTaskComplex(dataDevice);
				return;
			}
			DataMovement data = dataDevice.GetData(0);
			if (data == null) return;
			data.CopyDataTo(moveData);
			moveData.Everage();
			moveData.Angles();
			moveData.RabgePozNegOne();
			// the task's timer belongs to the UI thread that created the task
			timer.Dispatcher.BeginInvoke(DispatcherPriority.Normal, (Action)DataSimpleProcess);
		}
		#endregion

		#region 1.1.6. Nazvy pouzivane ulohami
		protected static class EnumIniDirCopy
		{
			public const EnumPathData SpecForModule = EnumPathData.ThisAppDataTask;
		}

		protected class EnumGUIButton : FrameworkConstants.ControlButtons { }

		protected enum EnumInfoNumber
		{
			None,
			Number1,
		}

		protected const int taskParamsKey = 1;
		#endregion
	}
}
