/*
 * Generic base for a WPF task module that the framework drives through IModuleTask: lifecycle
 * actions, keys, mouse, buttons and dropped files arrive on explicit interface members and are
 * forwarded to virtual TaskOn hooks that derived tasks override. TaskAction runs a state machine
 * over New/Ready, Run, Stop, Finish and Data, and uses the flags returned by the hooks to chain
 * transitions without further user input. A DispatcherTimer advances the task clock and rebuilds
 * the info line on every tick. Setup of type S is loaded from a per-task file on creation and
 * saved from the configuration dialog, the level is kept in 1..9 and mirrored into that setup, and
 * results can be packed into MeasureData and sent to the server after a countdown. The framework
 * must set Framework, call StartUpParams and fill the Name description item before it sends
 * Created, because TaskToCreate reads taskEntry, iFramework and the task name.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using DispatcherTimer = System.Windows.Threading.DispatcherTimer;
using EvtaDor.DialogsWPF;
using FrameworkClasses.Common;
using FrameworkClasses.ModuleBase;
using FrameworkClasses.Utils;
using MouseEventArgs = System.Windows.Input.MouseEventArgs;
using UniversalDataV3.Measure;
using UniversalDataV3.InfGroups;
using UniversalDataV3.Values;
using UniversalDataV3.ValuesInfos;
using UniversalDataV3.ValuesOthers;
using UniversalDataV3.Constants;
using EvtaDor.Delegates;
using EvtaDor.Graphics;
using EvtaDor.Setup;
using UniversalDataV3.Items;
using Brushes = EvtaDor.Graphics.Brushes;

namespace FrameworkClasses.TaskBase
{
    /// <summary>
    /// S is the setup type held by taskSetup and P is the parameter type kept in the static
    /// taskParam; both need a parameterless constructor because the fields create them with new.
    /// </summary>
    public class TaskClassBase<S, P> : IModuleTask
        where S : TaskSetupBase, new()
        where P : TaskParamsBase, new()
    {

        // ----------------------------------------------------------------------------------------
        // ----------------------------------------------------------------------------------------

        public TaskConstants.EnumInfoItemDefault InfoItemsDefault { get; set; } = 0;

        /// <summary>
        /// Selects the base relative directory that GetlPathFilesData starts from.
        /// </summary>
        public enum EnumPathData
        {
            CommonData, CommonSounds, ThisApp, ThisAppData, ThisAppDataTask, ThisAppSounds
        }

        /// <summary>
        /// Result type of LevelAutoUpdate; the shown code returns only None, Down or Up.
        /// </summary>
        public enum EnumUrovenChange
        {
            None, Down, Easy, Hard, Up
        }

        // ----------------------------------------------------------------------------------------
        // ----------------------------------------------------------------------------------------

        public TaskEntry taskEntry          = null;
        /// <summary>
        /// Assigned through IModuleTask.Framework; TaskToCreate, ControlButtonsSet,
        /// UserConfiguration and the measurement methods dereference it, so it must be set before
        /// any of them runs.
        /// </summary>
        protected IFrameworkTask iFramework = null;
        /// <summary>
        /// Cleared by the LayoutUpdated handler; a derived task can set it to true and then wait
        /// until a registered grid reports a layout pass.
        /// </summary>
        protected bool waiwForLayoutUpdated = false;


        /// <summary>
        /// Set by the framework; AppSizeChange ignores every size event while this is still null.
        /// </summary>
        protected Grid TaskGridGlobal    = null;
        /// <summary>
        /// Output of InfoItemsUpdate; while it is null the info line is not rendered.
        /// </summary>
        protected TextBlock InfoLabel    = null;

        /// <summary>
        /// GUI areas the framework reads through IModuleTask.TaskGUIItems; TaskToInit attaches the
        /// LayoutUpdated handler to the grid of every entry flagged with LayoutUpdated, so such an
        /// entry must have a grid by then.
        /// </summary>
        protected Dictionary<EnumNumber, TaskGUIItem> taskGUIItems
            = new Dictionary<EnumNumber, TaskGUIItem>();

        /// <summary>
        /// Descriptive values keyed by EnumTaskDescItem; Name is read in many places with ToString,
        /// so it has to be present before those calls.
        /// </summary>
        protected Dictionary<EnumTaskDescItem, object> taskDescItems 
            = new Dictionary<EnumTaskDescItem, object>();

        /// <summary>
        /// When its value is not blank, InfoItemsUpdate shows only this text and hides every other
        /// info item.
        /// </summary>
        protected InfoItemGener<string>  infoItemTextGlobal
            = new InfoItemGener<string>();
        /// <summary>
        /// Backing store of TaskStateActual; the texts written here are replaced by localized ones
        /// in TaskToCreate, and states without a key here get no text.
        /// </summary>
        protected InfoItemEnumToString<TaskConstants.EnumTaskState> infoItemState
            = new InfoItemEnumToString<TaskConstants.EnumTaskState>() {
            Name        = string.Empty,
            keysValues    = new Dictionary<TaskConstants.EnumTaskState, string> {
                { TaskConstants.EnumTaskState.None,   "None"     },
                { TaskConstants.EnumTaskState.Init,   "Init"     },
                { TaskConstants.EnumTaskState.Ready,  "Ready"    },
                { TaskConstants.EnumTaskState.Run,    "Running"  },
                { TaskConstants.EnumTaskState.Stop,   "Stop"     },
                { TaskConstants.EnumTaskState.Finish, "Finished" }
            } };
        /// <summary>
        /// Current difficulty level, held in the range 1..9 by TaskToInit, LevelSetUpDown and
        /// TaskLevelSet.
        /// </summary>
        protected InfoItemGener<int>     infoItemLevel
            = new InfoItemGener<int>();
        /// <summary>
        /// Score that LevelAutoUpdate compares with urovenDownMez and urovenUpMez and shows as a
        /// percentage.
        /// </summary>
        protected InfoItemGener<int>     infoItemScore
            = new InfoItemGener<int>();
        /// <summary>
        /// Refreshed from timeOfTask.TimeLeft on each info update when the Time default flag is
        /// set.
        /// </summary>
        protected InfoItemTime           infoItemTime
            = new InfoItemTime();

        /// <summary>
        /// Items shown on the info line in list order; InfoItemsAdd rebuilds the list from scratch.
        /// </summary>
        protected List<InfoItemBase> infoItems               
            = new List<InfoItemBase>();
        /// <summary>
        /// One builder reused for every item on every tick, cleared before each use.
        /// </summary>
        private  StringBuilder       sbInfoText              = new StringBuilder();

        /// <summary>
        /// Index 0 holds the row First buttons and index 1 the row Second buttons;
        /// ControlButtonsToGUI reads them by this index.
        /// </summary>
        protected List<string[]>     controlButtons          = new List<string[]>();

        /// <summary>
        /// Task clock: cleared on New, started on Start, stopped on Stop and Finish.
        /// </summary>
        protected TimeTask           timeOfTask              = new TimeTask();
        /// <summary>
        /// Created here but not started until TaskToInit or TimerSpeed starts it.
        /// </summary>
        protected DispatcherTimer    timer                   = new DispatcherTimer();

        /// <summary>
        /// Null until TabConfigItemsAdd is called; while it is null or empty, the Settings button
        /// shows a message instead of a dialog.
        /// </summary>
        protected List<TabControlItemgInfo>   tabConfigInfos = null;
        private DlgSimpleTabsUtils            dlgTaskConfig = null;

        /// <summary>
        /// Holds the S instance; TaskToCreate sets its file location before the first load.
        /// </summary>
        protected SetupWrapper<S>    taskSetup = new SetupWrapper<S>(false);
        /// <summary>
        /// Score thresholds for LevelAutoUpdate: a score below 30 lowers the level, a score above
        /// 70 raises it, and scores from 30 to 70 keep it.
        /// </summary>
        public int urovenDownMez = 30;
        public int urovenUpMez   = 70;


        /// <summary>
        /// Created lazily by the MeasureData property; MeasureSetAppAndTaskInfo uses this field
        /// directly, so the property must have been read before that method runs.
        /// </summary>
        protected MeasureData        measureData = null;

         // ----------------------------------------------------------------------------------------
        public static P taskParam = new P();

        // ----------------------------------------------------------------------------------------
        // ----------------------------------------------------------------------------------------

        public TaskClassBase()
        {
            // The interval is set up front, but ticks start only once the timer is started.
            timer.Interval    = TimeSpan.FromMilliseconds(TaskConstants.TimerDefautSpeed);
            // Every tick runs TimerOnTick, which drives the clock, the info line and TaskOnTimer.
            timer.Tick       += TimerOnTick;

            // Every task begins with one GUI area, First, of type Canvas, which derived tasks can
            // change or extend before Init.
            taskGUIItems[EnumNumber.First] = new TaskGUIItem() {
                number  = EnumNumber.First, guiItem = EnumGUIItem.Canvas };
        }

        // ----------------------------------------------------------------------------------------

        void IModuleTask.StartUpParams(TaskEntry taskEntryIn)
        {
            // Kept so that text lookups can use its textPrefix later.
            taskEntry = taskEntryIn;
            // The static field belongs to the closed generic type, so every instance with the same
            // S and P sees the value set last; the cast throws if the entry holds a different
            // parameter type.
            TaskClassBase<S, P>.taskParam = ((P)taskEntryIn.taskParam);
        }

        // ----------------------------------------------------------------------------------------

        void IModuleTask.AppMainAction(FrameworkConstants.EnumAppAction appAction)
        {
            // Only Created, Init and Close are handled; any other application action is ignored.
            switch (appAction) {
            case FrameworkConstants.EnumAppAction.Created:
                TaskToCreate();
                break;
            case FrameworkConstants.EnumAppAction.Init:
                TaskToInit();
                break;
            case FrameworkConstants.EnumAppAction.Close:
                TaskToClose();
                break;
            }
        }

        void IModuleTask.AppKey(FrameworkConstants.EnumKeyAction action, System.Windows.Input.Key key)
        {
            // The bool returned by Keys is discarded here.
            Keys(action, key);
        }

        void IModuleTask.AppSizeChange(FrameworkConstants.EnumSizeChange item)
        {
            // Size events are ignored until the framework has supplied the task grid.
            if (TaskGridGlobal != null) {
                if (item == FrameworkConstants.EnumSizeChange.App ||
                    item == FrameworkConstants.EnumSizeChange.TaskSpace) {
                    // States ordered after Init in EnumTaskState get the call; TaskToInit makes
                    // its own first TaskOnSizeChange call right after TaskOnInit.
                    if (TaskStateActual > TaskConstants.EnumTaskState.Init) {
                        // V případě, že je úloha povolena toto pro ní bude skoro
                        // jistě potřebné.
                        TaskOnSizeChange();
                    }    
                }                
            }
        }

        
        void IModuleTask.AppMouseCanvasPosition(FrameworkConstants.EnumMouseAction mouseAction,
          System.Windows.Point position, EnumNumber number)
        {
            TaskOnCanvasMousePosition(mouseAction, position, number);
        }

        void IModuleTask.AppMouseCanvasWheel(FrameworkConstants.EnumMouseAction mouseAction, int delta, EnumNumber number)
        {
            TaskOnCanvasMouseWheel(mouseAction, delta, number);
        }

        void IModuleTask.AppMouseGridPosition(FrameworkConstants.EnumMouseAction mouseAction, 
          int col, int row, EnumNumber number)
        {
            TaskOnGridMousePosition(mouseAction, col, row, number);
        }


        void IModuleTask.AppButton(string buttonName)
        {
            // Known names map to base actions, and Camera and Help have none; every name,
            // including unknown ones, is then passed to TaskOnUserButton after the base handling.
            switch(buttonName) {
                case "Start"     : TaskAction(TaskConstants.EnumTaskAction.UsrStart); break;
                case "Next"      : TaskAction(TaskConstants.EnumTaskAction.UsrNext);  break;
                case "Stop"      : TaskAction(TaskConstants.EnumTaskAction.UsrStop);  break;
                case "Camera"    :                                                    break;
                case "Help"      :                                                    break;
                case "LevelMinus": LevelSetUpDown(false);                                   break;
                case "LevelPlus" : LevelSetUpDown(true);                                    break;
                case "Settings"  : UserConfiguration();                                     break;
                // Full-screen toggling counts as a size change only once the task has passed Init.
                case "FullScr"   : if (TaskStateActual > TaskConstants.EnumTaskState.Init) 
                                         TaskOnSizeChange();                               break;
            }
            TaskOnUserButton(buttonName);
        }

        void IModuleTask.AppDropFile(FileInfo[] droppedFiles)
        {
            TaskOnDropFile(droppedFiles);
        }


            // ----------------------------------------------------------------------------------------
        // ----------------------------------------------------------------------------------------

        private void TaskToCreate()
        {
            // The state becomes Create before the hook runs, so ControlButtonsSet called from
            // TaskOnCreate does not yet ask the framework to refresh the buttons.
            TaskStateActual = TaskConstants.EnumTaskState.Create;
            TaskOnCreate();

            // Each state that already has a key gets its label from the text key "X1State" plus
            // the enum name, looked up in the task's own texts.
            foreach(TaskConstants.EnumTaskState state in Enum.GetValues(typeof(TaskConstants.EnumTaskState))) {
                // Only the six states listed in the initializer are relabelled; any other state
                // value is skipped.
                if (!infoItemState.keysValues.ContainsKey(state)) continue;
                infoItemState.keysValues[state] = FrameworkCommon.GetText("X1State" + state.ToString(),
                    TaskDescItemGet(EnumTaskDescItem.Name).ToString(), taskEntry.textPrefix,
                    null, FrameworkCommon.EnumGetText.KeyInBrackes);
            }
            // The level, score and time labels are localized the same way, so they have to be set
            // after TaskOnCreate has had a chance to register the task's texts.
            infoItemLevel.Name =  FrameworkCommon.GetText(FrameworkConstants.TextConstsApplication.InfoTextLevel,
                TaskDescItemGet(EnumTaskDescItem.Name).ToString(), taskEntry.textPrefix,
                null, FrameworkCommon.EnumGetText.KeyInBrackes);
            infoItemScore.Name = FrameworkCommon.GetText(FrameworkConstants.TextConstsApplication.InfoTextScore,
                TaskDescItemGet(EnumTaskDescItem.Name).ToString(), taskEntry.textPrefix,
                null, FrameworkCommon.EnumGetText.KeyInBrackes);
            infoItemTime.Name = FrameworkCommon.GetText(FrameworkConstants.TextConstsApplication.InfoTextTime,
                TaskDescItemGet(EnumTaskDescItem.Name).ToString(), taskEntry.textPrefix,
                null, FrameworkCommon.EnumGetText.KeyInBrackes);

            // The setup file lives under the framework's task-setup directory in a subfolder named
            // after the task, with the file name SetupTaskBase.
            taskSetup.FilePath = Path.Combine(iFramework.GetDirSpecial(FrameworkConstants.EnumDirSpecial.AppTasksSetup), 
                          TaskDescItemGet(EnumTaskDescItem.Name).ToString());
            taskSetup.FileName    = "SetupTaskBase";
            taskSetup.LocationType = iFramework.TaskSetupLocation;
            // Loads at most once per wrapper; see TaskSetupLoad.
            TaskSetupLoad();

            // If TaskOnCreate did not build the info line itself, the default items chosen by
            // InfoItemsDefault are used with no extra items.
            if (infoItems.Count == 0) {
                InfoItemsAdd(0, null);
            }
        }

        private void TaskToInit()
        { 
            // A level outside 1..9, for example the initial 0, is reset to 1 before any hook sees
            // it.
            if (infoItemLevel.Value < 1 || infoItemLevel.Value > 9) {
                infoItemLevel.Value = 1;
            }

            // The handler is attached on every Init call, once for each flagged GUI entry.
            foreach (KeyValuePair<EnumNumber, TaskGUIItem> entry in taskGUIItems) {
                if ((entry.Value.param & EnumGUIItemsParams.LayoutUpdated) != 0) {
                    entry.Value.grid.LayoutUpdated += LayoutUpdated;
                }
            }
            // Časovač předem připravím na rychlou obnovu /asi bude muset na
            // pomalejší.
            TimerSpeed(TaskConstants.TimerDefautSpeed);

            // Hooks run in a fixed order (init, size, settings, then level with None), and the
            // timer starts last, so the first tick only runs on a fully initialized task.
            TaskStateActual = TaskConstants.EnumTaskState.Init;
            TaskOnInit();
            TaskOnSizeChange();
            TaskOnSettingChange();
            TaskOnLevelChange(TaskConstants.EnumLevelChange.None);

            timer.Start();
        }

        public virtual void TaskToClose()
        {
            // Stopping the timer first keeps ticks from running during teardown.
            timer.Stop();

            // The hook is called directly rather than through TaskToStop, so neither the state nor
            // the clock is changed before Close.
            if (TaskStateActual != TaskConstants.EnumTaskState.Stop) {
                TaskOnStop(TaskConstants.EnumTaskAction.None);
            }
            // The state moves through Close while TaskOnClose runs and ends at None.
            TaskStateActual = TaskConstants.EnumTaskState.Close;
            TaskOnClose();
            TaskStateActual = TaskConstants.EnumTaskState.None;
        }
        
        // ----------------------------------------------------------------------------------------

        private void LayoutUpdated(object sender, EventArgs e)
        {
            // Only a pending wait is cleared; other layout passes are ignored.
            if (waiwForLayoutUpdated) {
                waiwForLayoutUpdated = false;
            }
        }

        // ----------------------------------------------------------------------------------------
        // ----------------------------------------------------------------------------------------

        protected TaskConstants.EnumTaskState TaskStateActual 
        {
          // The state is stored in the info item so that the info line always shows it without
          // extra code.
          get { return infoItemState.Value; }
          set {        infoItemState.Value = value; }
        }

        /// <summary>
        /// TaskToNew
        /// TaskToStart
        /// TaskToStop
        /// TaskToFinish
        /// </summary>
        /// <param name="action"></param>
        protected virtual void TaskAction(TaskConstants.EnumTaskAction action)
        {
            TaskConstants.EnumTaskOnReturn retTask =  TaskConstants.EnumTaskOnReturn.None;
            // Cases chain with goto case, and retTask carries the latest hook result to ExtReturn,
            // where its To bits select a further action. For example, UsrStart in Stop goes to
            // IntNew, skips TaskToStop because the state is already Stop, and calls TaskToNew; if
            // that returns plain OK the task rests in Ready until Start is pressed again, and if
            // it also carries ToStart, ExtReturn jumps back to UsrStart, which now finds Ready and
            // runs TaskToStart.
            switch (action) {
                // ------------------------------------------------------------------------
                case TaskConstants.EnumTaskAction.IntNew:
                    // A new round first stops a task that is not in Stop; the result of that stop
                    // is ignored.
                    if (TaskStateActual != TaskConstants.EnumTaskState.Stop) {
                        TaskToStop(action);
                    }
                    retTask = TaskToNew(action);
                    goto case TaskConstants.EnumTaskAction.ExtReturn;

                case TaskConstants.EnumTaskAction.UsrStart:
                case TaskConstants.EnumTaskAction.IntStart:
                    // From any state other than Ready (None, Init, Run, Stop or Finish), Start
                    // first prepares a new round through IntNew.
                    if (TaskStateActual != TaskConstants.EnumTaskState.Ready) {
                        goto case TaskConstants.EnumTaskAction.IntNew;
                    } else if (TaskStateActual == TaskConstants.EnumTaskState.Ready) {
                        retTask = TaskToStart(action);
                        goto case TaskConstants.EnumTaskAction.ExtReturn;
                    }
                    break;
                    
                case TaskConstants.EnumTaskAction.UsrNext:
                case TaskConstants.EnumTaskAction.IntNext:
                    // Next acts only while running: None from TaskOnNext means no further step and
                    // finishes the task, OK keeps running, and any other value goes to ExtReturn.
                    // With the default TaskOnNext, which returns None, every Next finishes the
                    // task.
                    if (TaskStateActual == TaskConstants.EnumTaskState.Run) {
                        retTask = TaskToNext(action);
                        if (retTask == TaskConstants.EnumTaskOnReturn.None) {
                            goto case TaskConstants.EnumTaskAction.IntFinish;
                        } else if (retTask == TaskConstants.EnumTaskOnReturn.OK) {
                            break;
                        } 
                        goto case TaskConstants.EnumTaskAction.ExtReturn;
                    }  
                    break;

                case TaskConstants.EnumTaskAction.UsrStop:
                case TaskConstants.EnumTaskAction.IntStop:
                    // A repeated Stop while already stopped does nothing.
                    if (TaskStateActual != TaskConstants.EnumTaskState.Stop) {
                        retTask = TaskToStop(action);
                        goto case TaskConstants.EnumTaskAction.ExtReturn;
                    }
                    break;
                 
                case TaskConstants.EnumTaskAction.IntFinish:
                    // None from TaskOnFinish starts a new round at once, OK goes on to data
                    // handling, and any other value goes to ExtReturn; the default hook returns
                    // OK.
                    retTask = TaskToFinish(action);
                    if (retTask == TaskConstants.EnumTaskOnReturn.None) {
                        goto case TaskConstants.EnumTaskAction.IntNew;
                    } else if (retTask == TaskConstants.EnumTaskOnReturn.OK) {
                        goto case TaskConstants.EnumTaskAction.IntData;
                    } 
                    goto case TaskConstants.EnumTaskAction.ExtReturn;

                case TaskConstants.EnumTaskAction.IntData:
                    // The result of data handling is not used further.
                    TaskToData(action);
                    break;

                case TaskConstants.EnumTaskAction.ExtReturn:
                    // Only the bits under ToMask count here, so a result such as OK alone ends the
                    // chain; a hook that keeps returning a To flag keeps the chain running.
                    if ((retTask & TaskConstants.EnumTaskOnReturn.ToMask) != 0) {
                        //  Automatická zpětná vazba.
                        retTask &= TaskConstants.EnumTaskOnReturn.ToMask;
                        if (retTask == TaskConstants.EnumTaskOnReturn.ToNew) {
                            goto case TaskConstants.EnumTaskAction.IntNew;
                        } else if (retTask == TaskConstants.EnumTaskOnReturn.ToStart) {
                            goto case TaskConstants.EnumTaskAction.UsrStart;
                        } else if (retTask == TaskConstants.EnumTaskOnReturn.ToNext) {
                            goto case TaskConstants.EnumTaskAction.UsrNext;
                        } else if (retTask == TaskConstants.EnumTaskOnReturn.ToStop) {
                            goto case TaskConstants.EnumTaskAction.UsrStop;
                        } else if (retTask == TaskConstants.EnumTaskOnReturn.ToFinish) {
                            goto case TaskConstants.EnumTaskAction.IntFinish;
                        }
                    }
                    break;
            }
        }


        /// <summary>
        /// The state becomes Ready only when the OK bit is set, which still allows OK to be
        /// combined with To bits; the clock is stopped and zeroed for the new round.
        /// </summary>
        protected virtual TaskConstants.EnumTaskOnReturn  TaskToNew(TaskConstants.EnumTaskAction action)
        {
            TaskConstants.EnumTaskOnReturn ret = TaskOnNew(action);
            if ((ret & TaskConstants.EnumTaskOnReturn.OK) == TaskConstants.EnumTaskOnReturn.OK) {
                infoItemState.Value = TaskConstants.EnumTaskState.Ready;

                timeOfTask.TimeStop();
                timeOfTask.TimeClear();
            } 
            return ret;
        }

        /// <summary>
        /// On OK the state becomes Run and the task clock starts counting.
        /// </summary>
        protected virtual TaskConstants.EnumTaskOnReturn TaskToStart(TaskConstants.EnumTaskAction action)
        {
            TaskConstants.EnumTaskOnReturn ret = TaskOnStart(action);
            if ((ret & TaskConstants.EnumTaskOnReturn.OK) == TaskConstants.EnumTaskOnReturn.OK)  {
                infoItemState.Value = TaskConstants.EnumTaskState.Run;

                timeOfTask.TimeStart();
            } 
            return ret;
        }

        /// <summary>
        /// Next changes no state here; TaskAction interprets the result.
        /// </summary>
        protected virtual TaskConstants.EnumTaskOnReturn  TaskToNext(TaskConstants.EnumTaskAction action)
        {
            return TaskOnNext(action);
        }

        /// <summary>
        /// On OK the state becomes Stop and the clock halts, keeping the elapsed time.
        /// </summary>
        protected virtual TaskConstants.EnumTaskOnReturn  TaskToStop(TaskConstants.EnumTaskAction action)
        {
            TaskConstants.EnumTaskOnReturn ret = TaskOnStop(action);
            if (((ret & TaskConstants.EnumTaskOnReturn.OK) == TaskConstants.EnumTaskOnReturn.OK)) {
                infoItemState.Value = TaskConstants.EnumTaskState.Stop;

                timeOfTask.TimeStop();
            } 
            return ret;
        }

        /// <summary>
        /// On OK the state becomes Finish and the clock halts, so TimeTotal then holds the duration
        /// of the round.
        /// </summary>
        protected virtual TaskConstants.EnumTaskOnReturn  TaskToFinish(TaskConstants.EnumTaskAction action)
        {
            TaskConstants.EnumTaskOnReturn ret = TaskOnFinish(action);
            if ((ret & TaskConstants.EnumTaskOnReturn.OK) == TaskConstants.EnumTaskOnReturn.OK)  {
                infoItemState.Value = TaskConstants.EnumTaskState.Finish;

                timeOfTask.TimeStop();
            } 
            return ret;
        }

        /// <summary>
        /// Data handling sets no state; the task stays in Finish.
        /// </summary>
        protected virtual TaskConstants.EnumTaskOnReturn TaskToData(TaskConstants.EnumTaskAction action)
        {
            return TaskOnData(action);
        }

        // ------------------------------------------------------------------------
        // ------------------------------------------------------------------------


        protected virtual void TaskOnCreate() { }

        /// <summary>
        /// Called on each Init before the first size, setting and level hooks.
        /// </summary>
        protected virtual void TaskOnInit() { }              
        protected virtual void TaskOnClose() { }

        /// <summary>
        /// Called from TaskToInit, on app or task-space resize after Init, and on FullScr.
        /// </summary>
        protected virtual void TaskOnSizeChange() { }
        /// <summary>
        /// Called on Init and after the configuration dialog has saved changed settings.
        /// </summary>
        protected virtual void TaskOnSettingChange() { }
        /// <summary>
        /// Called with None on Init and with Up or Down from LevelSetUpDown, even when the level
        /// was already at its limit.
        /// </summary>
        protected virtual void TaskOnLevelChange(TaskConstants.EnumLevelChange action) { }

        /// <summary>
        /// The return value is ignored by AppKey.
        /// </summary>
        protected virtual bool Keys(FrameworkConstants.EnumKeyAction action, System.Windows.Input.Key key)
        { 
            return true; 
        }

        /// <summary>
        /// Receives every button name after the base class has handled it.
        /// </summary>
        protected virtual void TaskOnUserButton(string buttonName) { }

        protected virtual void TaskOnCanvasMousePosition(FrameworkConstants.EnumMouseAction mouseAction, 
          Point position, EnumNumber number) { }
        protected virtual void TaskOnCanvasMouseWheel(FrameworkConstants.EnumMouseAction mouseAction, int delta, EnumNumber number) { }
        protected virtual void TaskOnGridMousePosition(FrameworkConstants.EnumMouseAction mouseAction,
           int col, int row, EnumNumber number) { }

        protected virtual void TaskOnDropFile(FileInfo[] droppedFiles) { }


        /// <summary>
        /// Called on every tick after the clock and the info line have been updated.
        /// </summary>
        protected virtual void TaskOnTimer() { }


        /// <summary>
        /// The defaults return OK, so without overrides every New, Start, Stop and Finish
        /// transition completes.
        /// </summary>
        protected virtual TaskConstants.EnumTaskOnReturn TaskOnNew(TaskConstants.EnumTaskAction action)
        { 
            return TaskConstants.EnumTaskOnReturn.OK; 
        }

        protected virtual TaskConstants.EnumTaskOnReturn TaskOnStart(TaskConstants.EnumTaskAction action)
        { 
            return TaskConstants.EnumTaskOnReturn.OK; 
        }

        /// <summary>
        /// None makes TaskAction treat Next as the end of the task and finish it.
        /// </summary>
        protected virtual TaskConstants.EnumTaskOnReturn  TaskOnNext(TaskConstants.EnumTaskAction action)
        { 
            return TaskConstants.EnumTaskOnReturn.None; 
        }


        protected virtual TaskConstants.EnumTaskOnReturn TaskOnStop(TaskConstants.EnumTaskAction action)
        { 
            return TaskConstants.EnumTaskOnReturn.OK; 
        }

        protected virtual TaskConstants.EnumTaskOnReturn TaskOnFinish(TaskConstants.EnumTaskAction action)
        { 
            return TaskConstants.EnumTaskOnReturn.OK;
        }

        protected virtual TaskConstants.EnumTaskOnReturn TaskOnData(TaskConstants.EnumTaskAction action)
        {
            return TaskConstants.EnumTaskOnReturn.OK;
        }

        /// <summary>
        /// Write-only; the framework supplies the task's main grid here.
        /// </summary>
        Grid IModuleTask.GridTaskGlobal
        {
            set 
            { 
                TaskGridGlobal = value; 
            }
        }

        /// <summary>
        /// The label that InfoItemsUpdate writes into.
        /// </summary>
        TextBlock IModuleTask.MainLabel
        {
            set { InfoLabel = value; }
        }

        /// <summary>
        /// The framework reads the GUI area definitions prepared by the task.
        /// </summary>
        Dictionary<EnumNumber, TaskGUIItem> IModuleTask.TaskGUIItems
        {
            get { return taskGUIItems; }
        }

        /// <summary>
        /// Must be set before Created is sent, since TaskToCreate uses it.
        /// </summary>
        IFrameworkTask IModuleTask.Framework
        {
            set { iFramework = value; }
        }

        /// <summary>
        /// Reads straight from the framework, so it needs Framework to be set.
        /// </summary>
        public SetupMonitor SetupMonitorActual
        {
            get { return iFramework.SetupMonitor; }
        }

        /// <summary>
        /// A second call with the same item replaces the earlier value.
        /// </summary>
        public void TaskDescItemAdd(EnumTaskDescItem item, object obj)
        {
            taskDescItems[item] = obj;
        }

        /// <summary>
        /// A missing item returns null because the dictionary lookup throws and the exception is
        /// swallowed; callers that call ToString on the result then fail, so required items must be
        /// added first.
        /// </summary>
        public object TaskDescItemGet(EnumTaskDescItem item)
        {                                               
            try { return taskDescItems[item]; } catch { return null; }
        }

        /// <summary>
        /// Looks up a text key in the texts of this task, identified by task name and entry prefix,
        /// without the KeyInBrackes option used by GetTextLanguage.
        /// </summary>
        protected string Text(string textKey)
        {
            return FrameworkCommon.GetText(textKey, TaskDescItemGet(EnumTaskDescItem.Name).ToString(),
                   taskEntry.textPrefix);
        }

     // ---------------------------------------------------------------

        public void InfoItemsAdd(int pos, params InfoItemBase[] infosItemsBases)
        {
            // The list is rebuilt each time: default items in the fixed order State, Level, Score,
            // Time as selected by InfoItemsDefault, then the given items inserted from pos onward.
            // For example, with defaults State and Time, pos 1 and items A and B, the result is
            // State, A, B, Time.
            infoItems.Clear();
            if (InfoItemsDefault.HasFlag(TaskConstants.EnumInfoItemDefault.State)) {
                infoItems.Add(infoItemState);             
            } 
            if (InfoItemsDefault.HasFlag(TaskConstants.EnumInfoItemDefault.Level)) {
                infoItems.Add(infoItemLevel);             
            } 
            if (InfoItemsDefault.HasFlag(TaskConstants.EnumInfoItemDefault.Score)) {
                infoItems.Add(infoItemScore);             
            } 
            if (InfoItemsDefault.HasFlag(TaskConstants.EnumInfoItemDefault.Time)) {
                infoItems.Add(infoItemTime);
            }
            // A null array adds no extra items, which is how TaskToCreate builds the default line.
            if (infosItemsBases == null) {
            } else {
                foreach (InfoItemBase infoItem in infosItemsBases) {
                    // Null entries are skipped and do not advance pos.
                    if (infoItem != null) {
                        if (infoItems.Count > 0) {
                            infoItems.Insert(pos++, infoItem);
                        } else {
                            infoItems.Add(infoItem);
                        }
                    }
                }
            }
        }

        protected void InfoItemsUpdate()
        {
            // Old runs are removed before each rebuild so that text does not pile up from tick to
            // tick.
            if (InfoLabel != null) InfoLabel.Inlines.Clear();
            if (InfoLabel == null) {
            } else if (!string.IsNullOrWhiteSpace(infoItemTextGlobal.Value)) {
                if (infoItemTextGlobal.Color == Colors.Black) {
                    InfoLabel.Text = infoItemTextGlobal.Value;
                } else {
                    InfoLabel.Inlines.Add(new Run() {
                        Text       = infoItemTextGlobal.Value,
                        Foreground = Brushes.GetSolidColorBrush(infoItemTextGlobal.Color)});
                }
            } else {
                // The displayed time is refreshed from the task clock only when Time is among the
                // default items.
                if ((InfoItemsDefault & TaskConstants.EnumInfoItemDefault.Time) != 0) {
                    infoItemTime.Value = timeOfTask.TimeLeft;
                }

                // Each enabled item becomes one Run in its own color, written as "Name: value" or
                // just the value when the name is blank, for example "Level: 3"; a black " / "
                // follows every item except the one at the last index.
                for(int i = 0 ; i < infoItems.Count ; i++) {
                    if (!infoItems[i].Enable) {
                        continue;
                    }
                    sbInfoText.Clear();
                    if (!string.IsNullOrWhiteSpace(infoItems[i].Name)) {
                        sbInfoText.Append(infoItems[i].Name).Append(": ");
                    }
                    sbInfoText.Append(infoItems[i].ValueAsString);

                    InfoLabel.Inlines.Add(new Run() {
                        Text       = sbInfoText.ToString(), 
                        Foreground = Brushes.GetSolidColorBrush(infoItems[i].Color)});
                    if (i < (infoItems.Count - 1)) {
                        InfoLabel.Inlines.Add(new Run() {
                            Text       = " / ",
                            Foreground = Brushes.GetSolidColorBrush(Colors.Black) });
                    }
                }
            }
        }

        protected void ControlButtonsSet(EnumNumber rowNumber, params string[] buttonsNames)
        {
            int row;
            // Only rows First and Second map to 1 and 2; any other row number is ignored.
            if (rowNumber == EnumNumber.First) {
                row = 1;
            } else if (rowNumber == EnumNumber.Second) {
                row = 2;
            } else {
                return;
            }
            // Names are appended only while the list is shorter than the row number, so the first
            // call for a row sticks, and rows must be set in the order First, then Second.
            if (controlButtons.Count < row) {
                controlButtons.Add(buttonsNames);
            }

            // During Create the refresh request is skipped; once the task is past Create, the
            // framework is asked to pull the buttons again through ControlButtonsToGUI.
            if (TaskStateActual != TaskConstants.EnumTaskState.Create) {
                // Pozor nelze zavolat v od taskOnCreated, protože se odpoví k veliké předčasnosti.
                // Jeho volání se musi dát na konec TaskInicializace.
                iFramework.AskAction(EnumFrameworkAskAction.UpDateTaskControlButtons); 
            }
        }

        /// <summary>
        /// Takes a zero-based row index; an index out of range returns null instead of throwing.
        /// </summary>
        public string[] ControlButtonsToGUI(int row)
        {
            try {
                return controlButtons[row];
            } catch {
                return null;
            }
        }

        // -------------------------------------------------------------------------------------------

        public void TimerSpeed(int milis = int.MaxValue)
        {
            // Zero or a negative value stops the timer and leaves the interval unchanged.
            if (milis <= 0) { 
                timer.Stop();
                return;
            }
            // Small intervals are raised to 20 ms, so TimerSpeed(5) ticks every 20 ms.
            if (milis < 20) {
                // V DotNet je to 15ms + je to nepraktické protože se pak nestíhá aktualizovat GUI.
                milis = 20;
            }
            // The int.MaxValue default stands for the framework default speed, so TimerSpeed()
            // restores TimerDefautSpeed.
            timer.Interval = TimeSpan.FromMilliseconds(milis != int.MaxValue ? milis : TaskConstants.TimerDefautSpeed);
            // Any positive call also restarts a stopped timer.
            if (!timer.IsEnabled) {
                timer.Start();
            }
        }

        /// <summary>
        /// The clock advances first, then the info line is redrawn with the new time, and only then
        /// does the task hook run.
        /// </summary>
        protected virtual void TimerOnTick(object sender, System.EventArgs e)
        {
            timeOfTask.TimeTick();

            InfoItemsUpdate();
                
            TaskOnTimer();
        }

        /// <summary>
        /// Pages are added on top of those already registered, so repeated calls accumulate pages.
        /// </summary>
        public void TabConfigItemsAdd(params TabControlItemgInfo[] tabConfigItems)
        {
            if (tabConfigInfos == null) {
                tabConfigInfos = new List<TabControlItemgInfo>();
            }
            tabConfigInfos.AddRange(tabConfigItems);
        }

        protected void UserConfiguration()            
        {
            // With no registered pages the user only gets a message box titled with the task's
            // localized title.
            if (tabConfigInfos == null || tabConfigInfos.Count == 0) {
                MessageBox.Show(FrameworkCommon.GetText(FrameworkConstants.TextConstsFramework.NoConfig), GetTextLanguage("Title"), 
                                             MessageBoxButton.OK);
            } else {
                // Every page is bound to the live setup object, so dialog edits change TaskSetup
                // directly.
                foreach (TabControlItemgInfo itemInfo in tabConfigInfos) {
                    itemInfo.dataToFromPage = TaskSetup;
                }
                dlgTaskConfig = new DlgSimpleTabsUtils();
                dlgTaskConfig.Header = FrameworkCommon.GetText(FrameworkConstants.TextConstsApplication.DlgCfgTitle) + 
                                                   " - " + GetTextLanguage("Title");
                // On each change the setup is saved first and the task is notified afterwards;
                // exceptions from either step are swallowed so the dialog stays usable.
                dlgTaskConfig.OnConfigChanged += () => {
                try {
                    TaskSetupSave();
                    TaskOnSettingChange();
                } catch {}
                };
                // The dialog is owned by the framework's main window and centered on it.
                dlgTaskConfig.Owner              = iFramework.WinMain;
                dlgTaskConfig.StartupLocation    = System.Windows.WindowStartupLocation.CenterOwner;
                dlgTaskConfig.Show(tabConfigInfos.ToArray());
            }
        }

        // -------------------------------------------------------------------------------------------
        public   S TaskSetup
        {
          // The live setup object inside the wrapper; edits take effect at once and are persisted
          // only by TaskSetupSave.
          get { return taskSetup.Items; }
        }

        protected void TaskSetupLoad()
        {
            // The IsLoaded guard makes repeated calls load only once.
            if (!taskSetup.IsLoaded) {
                taskSetup.LoadOrCreate();
                taskSetup.IsLoaded = true;
            }
        }

        protected void TaskSetupSave()
        {
            // Writes to the location set in TaskToCreate.
            taskSetup.Save();
        }

        public EnumUrovenChange LevelAutoUpdate()
        {
            // The old level is kept so that a Cancel in the message box can restore it.
            int ilevel = infoItemLevel.Value;
            StringBuilder sb = new StringBuilder();
            sb.Append(FrameworkCommon.GetText(FrameworkConstants.TextConstsApplication.Level)).Append(" = ").Append(infoItemLevel.Value).Append(", ");
            sb.Append(FrameworkCommon.GetText(FrameworkConstants.TextConstsApplication.Score)).Append(" = ").Append(infoItemScore.Value).Append(" [%]\n");

            EnumUrovenChange ret = EnumUrovenChange.None;

            // Worked cases: a score of 25 at level 3 lowers the level to 2 and returns Down; a
            // score of 80 at level 9 cannot go higher, so the result stays None and the message
            // reports the current level.
            if (infoItemScore.Value < urovenDownMez) {
                if (LevelSetUpDown(false)) {
                    ret = EnumUrovenChange.Down;
                    sb.Append(FrameworkCommon.GetText(FrameworkConstants.TextConstsApplication.LevelToEasy));
                }
            } else if (infoItemScore.Value > urovenUpMez) {
                if (LevelSetUpDown(true)) {
                   
                    ret = EnumUrovenChange.Up;    
                    sb.Append(FrameworkCommon.GetText(FrameworkConstants.TextConstsApplication.LevelToHard));
                }
            }
            if (ret == EnumUrovenChange.None) {
                sb.Append(FrameworkCommon.GetText(FrameworkConstants.TextConstsApplication.LevelToThis));
            }
            sb.Append(" = ").Append(infoItemLevel.Value);

            // The user can cancel only when the level changed, which is when OKCancel is shown;
            // Cancel restores the old level and returns None.
            if (MessageBox.Show(sb.ToString(), GetTextLanguage("Title"), 
               ret == EnumUrovenChange.None ? MessageBoxButton.OK : MessageBoxButton.OKCancel) ==
               MessageBoxResult.Cancel) {

                // The restore goes through TaskLevelSet, which does not call TaskOnLevelChange
                // again.
                TaskLevelSet(ilevel);
                ret = EnumUrovenChange.None;
            }
            return ret;
        }

        public bool LevelSetUpDown(bool up, int max = 9)
        {
            bool ret = false;
            // The level moves by one inside 1..max, and the new value is copied into the setup so
            // that it is saved with it; at a limit nothing changes and false is returned.
            if (!up) {
                if (infoItemLevel.Value > 1) {
                    infoItemLevel.Value--;
                    if (taskSetup != null) taskSetup.Items.adaptationLevel = infoItemLevel.Value;
                    ret = true;
                } else {
                    ret = false;
                }
            } else {
                if (infoItemLevel.Value < max) {
                    infoItemLevel.Value++;
                    if (taskSetup != null) taskSetup.Items.adaptationLevel = infoItemLevel.Value;
                    ret = true;
                } else {
                    ret = false;
                }
            }
            // The hook is called with the requested direction whether or not the level actually
            // moved.
            TaskOnLevelChange(up ? TaskConstants.EnumLevelChange.Up : TaskConstants.EnumLevelChange.Down);
            return ret;
        }

        public bool TaskLevelSet(int urovenNew)
        {
            // Levels outside 1..9 are rejected and leave both values unchanged.
            if (urovenNew < 1 || urovenNew > 9) return false;
            // The level is written both to the info item and to the setup's adaptationLevel.
            infoItemLevel.Value = taskSetup.Items.adaptationLevel = urovenNew;
            return true;
        }

        public string GetTextLanguage(string textIdent) 
        {
            // Name is cast to string here rather than converted with ToString, so it must be
            // stored as a string.
            return FrameworkCommon.GetText(textIdent, (string)TaskDescItemGet(EnumTaskDescItem.Name), 
              taskEntry.textPrefix, null, FrameworkCommon.EnumGetText.KeyInBrackes);
        }

        public string GetlPathFilesData(EnumPathData dirBase, params string[] dirs)
        {
            // The result is a relative path; for example, ThisAppData with the parts "img" and
            // "a.png" gives Applications, the app name, Data, img, a.png joined with the platform
            // separator.
            string dir = string.Empty;
            
            switch (dirBase) {
                case EnumPathData.CommonData       : dir = "50CommonData"; break;
                case EnumPathData.CommonSounds     : dir = "50CommonSounds"; break;
                 
                case EnumPathData.ThisApp          : dir = Path.Combine("Applications", iFramework.ConfigMain.appName); break;
                case EnumPathData.ThisAppData      : dir = Path.Combine("Applications", iFramework.ConfigMain.appName, "Data"); break;
                case EnumPathData.ThisAppSounds    : dir = Path.Combine("Applications", iFramework.ConfigMain.appName, "Sounds"); break;

                case EnumPathData.ThisAppDataTask  : dir = Path.Combine("Applications", iFramework.ConfigMain.appName, 
                                                               "Data", TaskDescItemGet(EnumTaskDescItem.Name).ToString()); break;
             
            }
            // The extra parts are appended in order; with none given, only the base directory is
            // returned.
            if (dirs != null && dirs.Length > 0) {
                foreach (string item in dirs) {
                    dir = Path.Combine(dir, item);
                }
            }
            return dir;
        }



          // -------------------------------------------------------------------------------------------

        public MeasureData MeasureData
        {
            get 
            {
                // Created on first access and named after the task; later reads return the same
                // instance.
                if (measureData == null) {
                    measureData = new MeasureData(TaskDescItemGet(EnumTaskDescItem.Name).ToString());
                }
                return measureData; 
            }
        }

        /// <summary>
        /// Zjednodušení některých často se opakujících operací.
        /// </summary>
        protected virtual void MeasureSetAppAndTaskInfo(bool supVisor = false)
        {
            // Works on the measureData field, so the MeasureData property must have been read
            // before this call.
            measureData.Device.DateTime = DateTime.Now;
            measureData.Device.Name     = TaskDescItemGet(EnumTaskDescItem.Name).ToString();
           
            InfoGroup infoDevice = measureData.Device.InfoGroups.GetOrCreate(ConstantItems.Device.InfoGroups.Names.DeviceType);
            infoDevice.Items.GetOrCreate<DataValuePrimitiveString>(ConstantItems.Device.InfoGroups.DeviceTypeDataNames.Name).Value
                = TaskDescItemGet(EnumTaskDescItem.Name).ToString();
            // The Version description item must hold a System.Version, and Created a DateTime, or
            // the casts throw.
            Version ver = (Version)TaskDescItemGet(EnumTaskDescItem.Version);

            infoDevice.Items.Add(new DataValueVersion(
                 ConstantItems.Device.InfoGroups.DeviceTypeDataNames.Version, 
                (byte)ver.Major, (byte)ver.Minor, (byte)ver.Build, (byte)ver.Revision));

            infoDevice.Items.GetOrCreate<DataValuePrimitiveString>(ConstantItems.Device.InfoGroups.DeviceTypeDataNames.Desc).Value
                = TaskDescItemGet(EnumTaskDescItem.Desc).ToString();
            infoDevice.Items.GetOrCreate<DataValueDateTime>(ConstantItems.Device.InfoGroups.DeviceTypeDataNames.DateTimeCreated).Value
                = (DateTime)TaskDescItemGet(EnumTaskDescItem.Created);
            infoDevice.Items.GetOrCreate<DataValueDateTime>(ConstantItems.Device.InfoGroups.DeviceTypeDataNames.DateTime).Value
                = timeOfTask.DateTimeStart;

            // The task group records the localized titles, the start time taken from the
            // measurement data and the total time of the round from the task clock.
            InfoGroup infoGroupTask = measureData.Device.InfoGroups.GetOrCreate(ConstantItems.Device.InfoGroups.Names.TaskType);
            infoGroupTask.Items.GetOrCreate<DataValuePrimitiveString>(ConstantItems.Device.InfoGroups.TaskTypeDataNames.Title).Value
                = GetTextLanguage("Title");
            infoGroupTask.Items.GetOrCreate<DataValuePrimitiveString>(ConstantItems.Device.InfoGroups.TaskTypeDataNames.TitleShort).Value
                = GetTextLanguage("TitleShort");
            infoGroupTask.Items.GetOrCreate<DataValuePrimitiveString>(ConstantItems.Device.InfoGroups.TaskTypeDataNames.Type).Value
                 = @"...";
            infoGroupTask.Items.GetOrCreate<DataValueDateTime>(ConstantItems.Device.InfoGroups.TaskTypeDataNames.DateTime).Value
                = MeasureData.TimeStart;
            infoGroupTask.Items.GetOrCreate<DataValueTimeSpan>(ConstantItems.Device.InfoGroups.TaskTypeDataNames.TimeDuration).Value
                = timeOfTask.TimeTotal;

            // The user group copies the area, location and uniform identifier from the framework.
            InfoGroup infoGroupUser = measureData.Device.InfoGroups.GetOrCreate(ConstantItems.Device.InfoGroups.Names.UserIdent);
            infoGroupUser.Items.GetOrCreate<DataValuePrimitiveString>(ConstantItems.Device.InfoGroups.UserIdentDataNames.Area).Value
                = iFramework.TargetArea;
            infoGroupUser.Items.GetOrCreate<DataValuePrimitiveString>(ConstantItems.Device.InfoGroups.UserIdentDataNames.Location).Value
                = iFramework.TargetLocation;
            infoGroupUser.Items.GetOrCreate<DataValuePrimitiveString>(ConstantItems.Device.InfoGroups.UserIdentDataNames.Ident).Value
                = iFramework.UserIdentUniform;

            // The supervision info is always copied, but its group is written only when requested
            // and available.
            measureData.supVision = iFramework.SupVisionInfo;
            if (supVisor && measureData.supVision != null) {
                InfoGroup infoGroupSupVisor = measureData.Device.InfoGroups.GetOrCreate(
                    ConstantItems.Device.InfoGroups.Names.SupVisor);
                infoGroupSupVisor.Items.GetOrCreate<DataValuePrimitiveString>(
                    ConstantItems.Device.InfoGroups.SupVisorDataNames.Name).Value = measureData.supVision.NameXML;
                infoGroupSupVisor.Items.GetOrCreate<DataValuePrimitiveString>(
                    ConstantItems.Device.InfoGroups.SupVisorDataNames.Address).Value = measureData.supVision.AddressXML;
                infoGroupSupVisor.Items.GetOrCreate<DataValuePrimitiveString>(
                    ConstantItems.Device.InfoGroups.SupVisorDataNames.Contact).Value = measureData.supVision.ContactXML;
            }
        }

        protected void MeasureSendData()
        {
            // While this text is not blank, InfoItemsUpdate shows it in green instead of the
            // normal info line.
            infoItemTextGlobal.Color = Colors.Green;
            // A two-second countdown shows the seconds left rounded up, so 1.3 s left shows as 2
            // s; when it ends, the second callback decides whether to send.
            timeOfTask.TimeToZero(TimeSpan.FromSeconds(2),
                (timeEllapsed) => {
                    infoItemTextGlobal.Value = @"Uloha uspesne dokoncena [ Pokracovani za " + ((int)(timeEllapsed.TotalSeconds + 1)) + @"s ]";
                    },
                (tag) => {
                    // Results are sent only if the framework allows sending, a network is
                    // available, server communication is enabled, a user is logged in and the user
                    // type is not None; otherwise the message is simply cleared.
                    if (iFramework.UserDataSend && System.Net.NetworkInformation.NetworkInterface.GetIsNetworkAvailable() && 
                          iFramework.ServerCommunEnabled && iFramework.UserLoggedYes &&
                          iFramework.UserType != FrameworkConstsBase.EnumUserType.None) {

                        MeasureSetAppAndTaskInfo();

                        infoItemTextGlobal.Value = @"Odesilaji se vysledky ulohy";
                        iFramework.DataToServer(FrameworkConstants.EnumCommunWithServer.TaskScore,
                            TaskDescItemGet(EnumTaskDescItem.Name).ToString(),
                            new SrvUserTaskInfo() {
                                Task  = TaskDescItemGet(EnumTaskDescItem.Name).ToString(),
                                Spec  = @"-",
                                Ver   = ((Version)TaskDescItemGet(EnumTaskDescItem.Version)).Major.ToString("D2") + "." +
                                        ((Version)TaskDescItemGet(EnumTaskDescItem.Version)).Minor.ToString("D2") + "." +
                                        ((Version)TaskDescItemGet(EnumTaskDescItem.Version)).Build.ToString("D3") + "." +
                                        ((Version)TaskDescItemGet(EnumTaskDescItem.Version)).Revision.ToString("D3"),
                                Level = infoItemLevel.Value,
                                Score = infoItemScore.Value,
                                Time  = (int)timeOfTask.TimeTotal.TotalSeconds
                            });
                          
                        // The full device record filled in by MeasureSetAppAndTaskInfo is sent
                        // after the score summary.
                        iFramework.DataToServerClass<DataValueInfoDevice>(FrameworkConstants.EnumCommunWithServer.TaskData,
                            TaskDescItemGet(EnumTaskDescItem.Name).ToString(), measureData.Device);

                        // A second two-second countdown shows the code the results were sent
                        // under, then clears the message so the normal info line returns.
                        timeOfTask.TimeToZero(TimeSpan.FromSeconds(2),
                            (timeEllapsed) => {
                                infoItemTextGlobal.Value = @"Vysledky ulohy odeslany pod kodem: '" +
                                    iFramework.UserIdent + "' [ Pokracovani za " + ((int)(timeEllapsed.TotalSeconds + 1)) + @"s ]";
                            },
                            (tag2) => {
                                infoItemTextGlobal.Clear();
                            });

                    } else {
                        infoItemTextGlobal.Clear();
                    }
                });
        }

    }
}
