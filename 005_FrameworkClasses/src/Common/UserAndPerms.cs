/*
 * Applies the logged-in user's type, held statically in UserAndPswd, to the framework's task tree
 * and to a permission record from the server. CheckUserPermissionFromServer can only move the
 * shared user state to LoggedBolcked. SetTaskEnabled sets the enabled flag of each group and item
 * through CheckPermissionForTask, so it should run after UserAndPswd has computed actualUserType.
 */
namespace FrameworkClasses.Common
{
  using FrameworkClasses.ModuleBase;
  using FrameworkClasses.TaskBase;
  using System.Collections.Generic;
  using System.Windows;

  public class UserAndPerms
  {
    #region Fields
    // Server
    public static UserPermission userPermission = null;
    #endregion

    /// <summary>
    /// Returns without change when no record is loaded or when the digits of userIdent differ from
    /// the record's ident. An inactive record, or a password whose first six letters appear in the
    /// blocked list, sets the state to LoggedBolcked. When the blocked list is non-empty, the
    /// password must hold at least six letters, or Substring throws.
    /// </summary>
    public static void CheckUserPermissionFromServer(string userIdent, string usetPswd)
    {
      if (userPermission == null)
      {
        return;
      }
      string validUserIdent = UserAndPswd.GetOnlyValidItems(userIdent, true, false);
      if (userPermission.UserIdent != validUserIdent)
      {
        return;
      }
      if (userPermission.state != FrameworkConstants.EnumUserPermissionState.Active)
      {
        UserAndPswd.actualUserState = FrameworkConstsBase.EnumUserState.LoggedBolcked;
        return;
      }
      if (userPermission.blockedUserPswds != null && userPermission.blockedUserPswds.Count > 0)
      {
        string userPswdSub = UserAndPswd.GetOnlyValidItems(usetPswd, false, true).Substring(0, 6);
        if (userPermission.blockedUserPswds.Contains(userPswdSub))
        {
          UserAndPswd.actualUserState = FrameworkConstsBase.EnumUserState.LoggedBolcked;
          return;
        }
      }
    }


    #region SetTaskEnabled
    //---------------------------------------------------------------------
    public static void SetTaskEnabled(List<ModuleGroup> groups)
    {
      ModuleItem lastItemBolock;
      bool      lastBlockIsOpen;
      bool      groupYes;
      bool      hideInBlock;

      foreach (ModuleGroup tasks in groups)
      {
        // A group with no requested type starts hidden and becomes Yes only if some item in it
        // counts as visible. A group whose own check gives Hide is skipped, and its items keep
        // their previous flags.
        if (tasks.requestUserType != FrameworkConstsBase.EnumUserType.None)
        {
          tasks.enabled = UserAndPerms.CheckPermissionForTask(UserAndPswd.actualUserType, tasks.requestUserType);
          if (tasks.enabled == FrameworkConstsBase.EnumTaskEnabled.Hide)
          { continue; }  // nepokračuji vrátím result 'Hide' v group
        }
        else
        {
          tasks.enabled = FrameworkConstsBase.EnumTaskEnabled.Hide;
        }
        lastItemBolock = null;
        lastBlockIsOpen = false;
        groupYes = false;
        hideInBlock = false;
        foreach (ModuleItem item in tasks.items)
        {
          // Items between a Begin marker and the next End form a block. At End, both markers
          // become Yes if at least one item inside was Yes and the Begin was not hidden; otherwise
          // both become Hide.
          if (item is ModuleItemBlock)
          {
            if (((ModuleItemBlock)item).block == ModuleItemBlock.EnumBlock.BeginHor || ((ModuleItemBlock)item).block == ModuleItemBlock.EnumBlock.BeginVer)
            {
              lastItemBolock = item;  // vazba mezi blokem a items
              lastBlockIsOpen = false;
              hideInBlock = false;    // default
              if (item.requestUserType != FrameworkConstsBase.EnumUserType.None)
              {
                item.enabled = UserAndPerms.CheckPermissionForTask(UserAndPswd.actualUserType, item.requestUserType);
                if (item.enabled == FrameworkConstsBase.EnumTaskEnabled.Hide)
                { hideInBlock = true; }  // nepokračuji vrátím result 'Hide' v item
              }
            }
            if (((ModuleItemBlock)item).block == ModuleItemBlock.EnumBlock.End)
            {
              // An End with no open Begin is left unchanged.
              if (lastItemBolock != null)
              {
                if (hideInBlock)
                { lastBlockIsOpen = false; }
                lastItemBolock.enabled = item.enabled = lastBlockIsOpen ? FrameworkConstsBase.EnumTaskEnabled.Yes : FrameworkConstsBase.EnumTaskEnabled.Hide;
              }
              lastItemBolock = null;
              lastBlockIsOpen = false;
            }
          }
          else
          {
            // Every plain item gets its own result, even inside a hidden block, but then it counts
            // toward neither the block nor the group. hideInBlock is reset only at the next Begin,
            // so items after a hidden block's End do not count either.
            item.enabled = UserAndPerms.CheckPermissionForTask(UserAndPswd.actualUserType, item.requestUserType);
            if (item.enabled == FrameworkConstsBase.EnumTaskEnabled.Yes && !hideInBlock)
            { lastBlockIsOpen = groupYes = true; }
          }
        }
        if (groupYes) { tasks.enabled = FrameworkConstsBase.EnumTaskEnabled.Yes; }
      }
    }

    /// <summary>
    /// Grants Yes when the low three bits of the user type are at least those of the task type.
    /// Otherwise it grants Yes if the two types share any bit in the 0xFF00 byte, and Hide if not.
    /// For example, user 0x0102 against task 0x0104 fails the first test (2 &lt; 4) but shares
    /// 0x0100, so the result is Yes. Bits above 0xFF00 play no part.
    /// </summary>
    public static FrameworkConstsBase.EnumTaskEnabled CheckPermissionForTask(FrameworkConstsBase.EnumUserType userType, FrameworkConstsBase.EnumUserType taskType)
    {
      FrameworkConstsBase.EnumTaskEnabled result = FrameworkConstsBase.EnumTaskEnabled.Hide;

      if ((((ushort)userType & 0x0007) >= ((ushort)taskType & 0x0007))) // porovnání LEVELu
      {
        result = FrameworkConstsBase.EnumTaskEnabled.Yes;
      }
      else
      {
        if ((((int)userType & 0xFF00) & ((int)taskType & 0xFF00)) != 0)
        { result = FrameworkConstsBase.EnumTaskEnabled.Yes; }   // pokud jsou volné moduly bude 'Yes'     
      }
      return result;
    }
    #endregion
    //---------------------------------------------------------------------

  }  // UserAndPerms
}  // namespace
