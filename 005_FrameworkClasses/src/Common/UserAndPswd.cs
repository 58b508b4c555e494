/*
 * Validates a user ident and a password code and derives from them the shared actualUserState and
 * actualUserType that UserAndPerms reads. UserCheck runs CheckUserParams, which resets both values
 * and then applies format, checksum, app code and expiry tests in that order. It stops at the
 * first failure with a specific state, and the user type is filled in only after all tests pass.
 * The helpers filter text to digits or letters, decode the expiry and compute the three-letter
 * checksum.
 */
namespace FrameworkClasses.Common
{
  using System;
  using System.Linq;
  using System.Text;

  class UserAndPswd
  {
    #region Fields
    /// <summary>
    /// When true, the user counts as logged in, the checksum test is skipped, and success gives
    /// LoggedPreSet.
    /// </summary>
    public static bool      preSet = false;  // W7 / licence

    public static FrameworkConstsBase.EnumUserState   actualUserState = FrameworkConstsBase.EnumUserState.None;
    public static FrameworkConstsBase.EnumUserType    actualUserType = FrameworkConstsBase.EnumUserType.None;
    #endregion

    public static void UserCheck(string appCode, DateTime dateTimeActual, SetupServer setupServer)
    {
      CheckUserParams(appCode, dateTimeActual, setupServer.targetArea, 
                      setupServer.targetLocation, setupServer.userIdent, 
                      setupServer.userPswd, (preSet || setupServer.userLoggedYes));
    }

    //=====================================================================
    private static void CheckUserParams(string appCode, DateTime dateTimeActual, string tarArea, string tarLoc, string userIdent, string userPswd, bool loggedYes)
    {
      // Reset first, so a failed or skipped check never leaves an earlier user's state or type in
      // place.
      actualUserState = FrameworkConstsBase.EnumUserState.None;
      actualUserType  = FrameworkConstsBase.EnumUserType.None;

      if (!loggedYes) { return; }

      // Any exception below, such as an empty appCode or a null ident or password, ends in
      // ErrOther with type None.
      try   // pro přípal chyby v datum / čísle app
      {

        #region Pokud jsou spravne formaty Ident a Pswd.
        // Pokud jsou spravne formaty Ident a Pswd.
        string userIdentStr = GetOnlyValidItems(userIdent, true, false);
        // Only the ident's digits and the password's letters are counted, so separators such as
        // spaces or dashes are allowed. Each must reduce to exactly ten characters.
        if (string.IsNullOrWhiteSpace(userIdentStr) || userIdentStr.Length != 10)
        {
          actualUserState = FrameworkConstsBase.EnumUserState.ErrUserIdent;
          return;
        }
        string userPswdStr = GetOnlyValidItems(userPswd.ToUpper(), false, true);
        if (string.IsNullOrWhiteSpace(userPswdStr))
        {
          actualUserState = FrameworkConstsBase.EnumUserState.ErrUserPswd;
          return;
        }
        if (userPswdStr.Length != 10)
        {
          actualUserState = FrameworkConstsBase.EnumUserState.ErrUserPswd;
          return;
        }
        #endregion

        //-------------------------------------------------------------------

        #region Pokud je shodný CRC z 14 items
        string crcStr;
        if (!preSet)
        {
          // The checksum covers the digits and letters of area plus location, the ident digits and
          // the first seven password letters. It must equal the last three of the ten letters.
          crcStr = GetCheckSum(GetOnlyValidItems(tarArea + tarLoc, true, true), userIdentStr, userPswdStr);
          if (crcStr != userPswdStr.Substring(7, 3))
          {
            actualUserState = FrameworkConstsBase.EnumUserState.ErrCrcPswd;
            return;
          }
        }
        #endregion

        //-------------------------------------------------------------------

        #region Je-li uživatel patřičné AppCode - 'XX..XXZ.............' nebo ''YY..YYZ...........' - 'Z' je vždy univerzál.
        // Je-li uživatel patřičné AppCode - 'XX..XXZ.............' nebo ''YY..YYZ...........' - 'Z' je vždy univerzál.
        if (userPswdStr[0] != 'Z' && userPswdStr[0] != appCode[0])
        {
          actualUserState = FrameworkConstsBase.EnumUserState.ErrAppCode;
          return;
        }
        #endregion

        //-------------------------------------------------------------------
        
        actualUserState = preSet ? FrameworkConstsBase.EnumUserState.LoggedPreSet : FrameworkConstsBase.EnumUserState.LoggedOK;

        //-------------------------------------------------------------------

        #region Je-li čas platnosti - 'YY YY**........'
        //Je-li čas platnosti - 'YY YY**........'
        DateTime? validTimeTo = ValidTimeTo(userPswdStr);
        // A null expiry means no limit. The state already reads as logged here, so an expired code
        // becomes LoggedTimeOut and the type stays None.
        if (validTimeTo != null)
        {
          if (dateTimeActual > validTimeTo)
          {
            actualUserState = FrameworkConstsBase.EnumUserState.LoggedTimeOut;
            return;
          }
        }
        #endregion

        //-------------------------------------------------------------------
        // kontrola uživatelské úrovně a Module z User-Ident – Permission

        #region Permissions
        int userIdentNum = int.MaxValue;
        try 
        {
          // Six ident digits from position 4 set the level: 0 gives Master, 1 to 9 Expert, and 10
          // to 999999 User. For example, ident 1234000005 gives 5, which is Expert.
          userIdentNum = int.Parse(userIdentStr.Substring(4, 6));
        }
        catch
        {
          return;
        }

        if (userIdentNum == 0)
        {
          actualUserType = FrameworkConstsBase.EnumUserType.Master;
        }
        else if (1 <= userIdentNum && userIdentNum <= 9)
        {
          actualUserType = FrameworkConstsBase.EnumUserType.Expert;
        }
        else if ( 10 <= userIdentNum && userIdentNum <= 999999)
        {
          actualUserType = FrameworkConstsBase.EnumUserType.User;
        }

        // Password letters 3 and 4, each taken relative to 'A', form the high and low nibble of a
        // byte placed in bits 8 to 15. For example, B and C give (1<<4)|2 = 0x12, so 0x1200 is
        // ORed in. Letter 5 goes into bits 16 to 23.
        byte module1 = (byte)((userPswdStr[3] - 'A') << 4 | (userPswdStr[4] - 'A'));
        actualUserType |= (FrameworkConstsBase.EnumUserType)(module1 << 8);

        byte module2 = (byte)(userPswdStr[5] - 'A');
        actualUserType |= (FrameworkConstsBase.EnumUserType)(module2 << 16);
        #endregion
      }
      catch
      {
        actualUserType = FrameworkConstsBase.EnumUserType.None;
        actualUserState = FrameworkConstsBase.EnumUserState.ErrOther;
      }
    }
    //=====================================================================

    #region private
    //---------------------------------------------------------------------
    public static DateTime? ValidTimeTo(string userPswdStr)
    {
      // Letters 1 and 2, taken relative to 'A', add years in steps of two and single months to a
      // fixed base date. For example, 'C' and 'D' add 4 years and 3 months. Two 'A' letters mean
      // no expiry.
      if (userPswdStr[1] == 'A' && userPswdStr[2] == 'A')
        { return null; }
      int year = (byte)(userPswdStr[1] - 'A');
      int month = (byte)(userPswdStr[2] - 'A');
      DateTime dt = new DateTime(2010, 1, 1);
      dt = dt.AddYears(year * 2);
      dt = dt.AddMonths(month);
      return dt;
    }
    //---------------------------------------------------------------------
    public static string GetOnlyValidItems(string strData, bool nums, bool chars)
    {
      strData = strData.ToUpper();
      StringBuilder sb = new StringBuilder();
      char ch;
      //
      foreach (char ch_ in strData)     // artefakty 
      {
        ch = ch_;
        if (nums)
        {
          if ('0' <= ch && ch <= '9') { sb.Append(ch); }
        }
        if (chars)
        {
          if ('A' <= ch && ch <= 'Z') { sb.Append(ch); }
        }
      }
      return sb.ToString();
    }
    //---------------------------------------------------------------------
    private static string GetCheckSum(string targetArelAndLoc, string userIdent, string userPswd)
    {
      StringBuilder sb = new StringBuilder();
      sb.Append(targetArelAndLoc).Append(userIdent).Append(userPswd.Substring(0, 7));
      ushort crc = 0;
      for (int i = 0; i < sb.Length; i++)
      {
        crc <<= 1;
        if ((crc & 0x8000) != 0)
        { crc++; }
        crc += (byte)sb[i];
      }
      sb.Clear();

      for (int i = 0; i < 3; i++)
      {
        byte digit = (byte)(crc % 25);
        crc -= (byte)(digit * 25);
        sb.Append((char)(65 + digit));
      }

      return sb.ToString();
    }
    //---------------------------------------------------------------------
    public static string GetUserPswFirstPart(string userPswd)
    {
      // Gives the six-letter password prefix in the same form the blocked-list check uses. It
      // returns "---" when the password is blank or has fewer than six letters.
      if (string.IsNullOrWhiteSpace(userPswd)) { return "---"; }
      string userPswdStr = GetOnlyValidItems(userPswd, false, true);
      if (userPswdStr.Length < 6) { return "---"; }
      return userPswdStr.Substring(0, 6);
    }
    //---------------------------------------------------------------------
    #endregion
  }
}
