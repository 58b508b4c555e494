/*
 * Holds one task entry read from a class's TaskEntries array. ModuleMainBase.Init sets frmTask,
 * taskType and taskName, and clears notFramework for framework classes.
 */
using System;
using FrameworkClasses.TaskBase;

namespace FrameworkClasses.ModuleBase
{
    public class TaskEntry
    {
        public Common.FrmTaskConfig frmTask = null;
        public string taskName = null;
        public string textPrefix = null;
        public Type taskType = null;
        /// <summary>
        /// Null means the entry matches every SubTask of its class.
        /// </summary>
        public string subTask = null;
        public TaskParamsBase taskParam = null;
        public string pictureName = string.Empty;

        public bool notFramework = true;
        public bool defaultBackground = false;
    }
}
