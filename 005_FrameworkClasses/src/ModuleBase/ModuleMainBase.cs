/*
 * Prepares a module's task tree from configuration. Init first merges the extra text items from
 * ConfigMain.exItems into TasksInModule, creating missing sections and placing sections and groups
 * first or last. It then walks sections, groups, blocks and tasks from the end and removes any
 * whose Ident is not enabled. For each remaining FrmTaskConfig, it reads the static TaskEntries
 * array of the configured class by reflection. Matching entries are linked back to the task with
 * their resolved type and internal name. The tree is changed in place, so Init must run before the
 * tree is read.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using FrameworkClasses.Common;
using FrameworkClasses.TaskBase;

namespace FrameworkClasses.ModuleBase
{
    public class ModuleMainBase : IModulesMain
    {
        /// <summary>
        /// Stores the task reference first, because both loops and IsInEnabledItem read ConfigMain
        /// and TasksInModule through it.
        /// </summary>
        public virtual void Init(IFrameworkTask iFrameworkTaskIn)
        {
            this.iFrameworkTask = iFrameworkTaskIn;
            foreach (ConfigMainExItem exItem in this.iFrameworkTask.ConfigMain.exItems)
            {
                FrmSection frmSection = null;
                // LINQ First throws when no section has the name; the catch turns that case into
                // null, so a missing section is created below.
                try
                {
                    frmSection = this.iFrameworkTask.TasksInModule.sections.First(item => item.Name == exItem.section);
                }
                catch
                {
                    frmSection = null;
                }

                if (frmSection == null)
                {
                    frmSection = new FrmSection { Name = exItem.section, groups = new List<FrmGroup>() };
                    // None and Last both append, and First inserts at index 0. A newly created
                    // section is placed only when it did not already exist.
                    switch (exItem.posSection)
                    {
                        case ConfigMainExItem.EnumPos.None:
                        case ConfigMainExItem.EnumPos.Last:
                            this.iFrameworkTask.TasksInModule.sections.Add(frmSection);
                            break;
                        case ConfigMainExItem.EnumPos.First:
                            this.iFrameworkTask.TasksInModule.sections.Insert(0, frmSection);
                            break;
                    }
                }

                // Each extra item becomes its own group holding one block with a single
                // FrmTextConfig whose File is the item's text. Repeating a section name adds
                // further groups to the same section.
                FrmGroup frmGroup = new FrmGroup
                {
                    Name = exItem.group,
                    blocks = new List<FrmBlock> {new FrmBlock {tasks = new List<FrmItemBase> {new FrmTextConfig {File = exItem.text}}}}
                };
                // With two extra items that both use First, the later item ends up in front,
                // because each one is inserted at index 0.
                switch (exItem.posGroup)
                {
                    case ConfigMainExItem.EnumPos.None:
                    case ConfigMainExItem.EnumPos.Last:
                        frmSection.groups.Add(frmGroup);
                        break;
                    case ConfigMainExItem.EnumPos.First:
                        frmSection.groups.Insert(0, frmGroup);
                        break;
                }
            }

            // Walking every level from the last index down lets Remove delete the current element
            // without shifting the elements still to be visited.
            for (int indexSection = this.iFrameworkTask.TasksInModule.sections.Count - 1; indexSection >= 0; indexSection--)
            {
                var section = this.iFrameworkTask.TasksInModule.sections[indexSection];
                if (!this.IsInEnabledItem(section.Ident))
                {
                    this.iFrameworkTask.TasksInModule.sections.Remove(section);
                }
                else
                {
                    for (int indexGroup = section.groups.Count - 1; indexGroup >= 0; indexGroup--)
                    {
                        var group = section.groups[indexGroup];
                        if (!this.IsInEnabledItem(group.Ident))
                        {
                            section.groups.Remove(group);
                        }
                        else
                        {
                            for (int indexBlock = group.blocks.Count - 1; indexBlock >= 0; indexBlock--)
                            {
                                var block = group.blocks[indexBlock];
                                // A block whose tasks list is null is kept as it is, without
                                // checking its Ident.
                                if(block.tasks == null)
                                    continue;
                                if (!this.IsInEnabledItem(block.Ident))
                                {
                                    group.blocks.Remove(block);
                                }
                                else
                                {
                                    for (int indexTask = block.tasks.Count - 1; indexTask >= 0; indexTask--)
                                    {
                                        var task = block.tasks[indexTask];
                                        if (!this.IsInEnabledItem(task.Ident))
                                        {
                                            block.tasks.Remove(task);
                                        }
                                        else
                                        {
                                            if (task is FrmTaskConfig)
                                            {
                                                var taskConfig = (FrmTaskConfig)task;
                                                // Classes whose name starts with "FrameworkClasses"
                                                // are resolved in the executing assembly; all other
                                                // classes are resolved in the application assembly.
                                                // The static TaskEntries field is read with
                                                // GetField.
                                                var entries = FrameworkUtils.InvokeDynamic(taskConfig.Class.StartsWith("FrameworkClasses") ? Assembly.GetExecutingAssembly() : this.iFrameworkTask.AssemblyApplication, taskConfig.Class, "TaskEntries", BindingFlags.GetField);
                                                if (entries != null)
                                                {
                                                    if (taskConfig.Class.StartsWith("FrameworkClasses"))
                                                    {
                                                        // Entries that come from framework classes are
                                                        // marked with notFramework false; every other entry
                                                        // keeps the TaskEntry default of true.
                                                        var taskEntriesFramework = (TaskEntry[])entries;
                                                        foreach (var taskEntryFramework in taskEntriesFramework)
                                                            taskEntryFramework.notFramework = false;
                                                    }

                                                    if(taskConfig.moduleItems == null)
                                                        taskConfig.moduleItems = new List<TaskEntry>();
                                                    var taskEntries = (TaskEntry[])entries;
                                                    foreach (var taskEntry in taskEntries)
                                                    {
                                                        // An entry with a null subTask is taken for every
                                                        // task of that class; otherwise its subTask must
                                                        // equal the task's SubTask.
                                                        if(taskEntry.subTask == null || taskEntry.subTask == taskConfig.SubTask)
                                                        {
                                                            taskConfig.moduleItems.Add(taskEntry);
                                                            taskEntry.frmTask = taskConfig;
                                                            string sType = taskConfig.Class;
                                                            // Drops the suffix after the last hyphen. For
                                                            // example, "App.TaskA-2" becomes "App.TaskA", while
                                                            // a hyphen at index 0 is left in place.
                                                            int indexLastPointClass = sType.LastIndexOf('-');
                                                            if (indexLastPointClass > 0)
                                                                sType = sType.Substring(0, indexLastPointClass);
                                                            // The type is looked up by an assembly-qualified
                                                            // name, the class name plus the full name of the
                                                            // same assembly chosen above.
                                                            taskEntry.taskType = System.Type.GetType(sType + "," + (taskConfig.Class.StartsWith("FrameworkClasses") ? Assembly.GetExecutingAssembly().FullName : this.iFrameworkTask.AssemblyApplication.FullName));
                                                            // Reads the public static TaskInternalName field
                                                            // from the resolved type.
                                                            taskEntry.taskName = (string)taskEntry.taskType.InvokeMember("TaskInternalName", BindingFlags.Static | BindingFlags.Public | BindingFlags.GetField, null, null, null);
                                                        }
                                                    }

                                                }

                                            }
                                        }
                                    }

                                }
                            }
                        }
                    }

                }
            }
        }

        /// <summary>
        /// Returns true for a null, empty or whitespace ident. Otherwise it returns true only when
        /// some entry in ConfigMain.enItems has an equal Ident.
        /// </summary>
        protected bool IsInEnabledItem(string ident)
        {
            if (string.IsNullOrWhiteSpace(ident))
            {
                return true;
            }

            ConfigMainEnItem enItem = null;
            try
            {
                enItem = this.iFrameworkTask.ConfigMain.enItems.First(item => item.Ident == ident);
            }
            catch
            {
                enItem = null;
            }

            if (enItem != null)
                return true;
            return false;
        }

        public string DialogText
        {
            get
            {
                return FrameworkCommon.GetText(FrameworkConstants.TextConstsFramework.AppHeaderText);
            }
        }

        /// <summary>
        /// Uses the application description text, falling back to the framework's no-description
        /// text when GetText returns null.
        /// </summary>
        public string Info
        {
            get
            {
                string info = FrameworkCommon.GetText(FrameworkConstants.TextConstsApplication.Desc);
                if (info == null)
                {
                    info = FrameworkCommon.GetText(FrameworkConstants.TextConstsFramework.NoDesc);
                }

                return info;
            }
        }

        /// <summary>
        /// Returns the field's own dictionary, not a copy. Init neither fills nor reads it.
        /// </summary>
        public Dictionary<System.Type, IModuleTask> IModulesAndTasks
        {
            get
            {
                return this.iModulesAndTasks;
            }
        }

        protected IFrameworkTask iFrameworkTask = null;

        protected Dictionary<System.Type, IModuleTask> iModulesAndTasks = new Dictionary<System.Type, IModuleTask>();
    }
}
