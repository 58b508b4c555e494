/*
 * Static helpers for the WPF framework layer. They map a clicked button to an enum value, find a
 * task configuration in a deserialized module tree by its parameter object or task name, and call
 * a public static member by reflection on a type named in text. The methods share no state and can
 * be called in any order.
 */
namespace FrameworkClasses.Common
{
  using FrameworkClasses.TaskBase;
  using System.Windows;
  using System.Windows.Controls;
  using FrameworkClasses.ModuleBase;
  using System;
  using System.Reflection;

  public class FrameworkUtils
  {


    #region ButtonItemGroup

    /// <summary>
    /// Uses the button's Tag as the enum name when it is set, otherwise its Name, and parsing
    /// ignores case. Throws if sender is not a Button or if Tag holds a non-string. When parsing
    /// fails it returns default(T), the zero value, and shows a message box if showWarning is true.
    /// </summary>
    public static T ButtonToEnum<T>(object sender, bool showWarning = true)
    {
      string buttonName = (string)((Button)sender).Tag ?? ((Button)sender).Name;
      T tmp = default(T);
      try
      {
        tmp = (T)Enum.Parse(typeof(T), buttonName, true);
      }
      catch
      {
        tmp = default(T);
        if (showWarning) { MessageBox.Show("PanelMain - Chybne tlacitko: '" + buttonName + "'"); }
      }
      return tmp;
    }
    #endregion

    /// <summary>
    /// Walks sections, groups, blocks and items depth-first and returns the first FrmTaskConfig
    /// whose first module item matches obj. A TaskParamsBase is compared with ==, and a string is
    /// compared with the task name. Any other obj type, or no match, gives null. Each task reached
    /// must have at least one module item, or the index throws.
    /// </summary>
    public static FrmTaskConfig GetFrmTaskConfig(FrmModuleTasksConfig tasksInModule, object obj) 
    {
      foreach (FrmSection section in tasksInModule.sections) 
      {
        foreach (FrmGroup group in section.groups) 
        {
          foreach (FrmBlock block in group.blocks) 
          {
            foreach (FrmItemBase item in block.tasks) 
            {
              if (item is FrmTaskConfig) 
              {
                FrmTaskConfig task = (FrmTaskConfig)item;
                if (obj is TaskParamsBase) 
                {
                  if (task.moduleItems[0].taskParam == (TaskParamsBase)obj) 
                  {
                    return task;
                  }
                }
                if (obj is String) 
                {
                  if (task.moduleItems[0].taskName == (string)obj) 
                  {
                    return task;
                  }
                }
              }
            }
          }
        }
      }
      return null;
    }

    public static object InvokeDynamic(Assembly assembly, string typeName, string methodName, BindingFlags bindingType)
    {
      try 
      {
        // Strips the last dash and what follows it, so an invoke string such as "Register-None"
        // becomes "Register". A dash at index 0 is kept.
        if (typeName.LastIndexOf('-') > 0) 
        {
          typeName = typeName.Substring(0, typeName.LastIndexOf('-'));
        }
        // Qualifies the name with the assembly so the type is looked up there. An unknown name
        // makes GetType return null, and the call below then throws, which the catch turns into a
        // null result.
        Type type = Type.GetType(typeName + "," + assembly.FullName);
        // Always adds Public and Static and passes no target and no arguments, so only
        // parameterless static members can be reached.
        return type.InvokeMember(methodName, bindingType | BindingFlags.Public | BindingFlags.Static, null, null, null);
      }
      catch 
      {
        return null;
      }
    }


  }
}
