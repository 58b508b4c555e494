using System;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows;
using FrameworkClasses.Common;
using System.Windows.Media.Media3D;
using FrameworkClasses.TaskBase;
using EvtaDor.DirsAndFiles;

namespace FrameworkClasses.Common
{
  /// <summary>
  /// Interface na framework
  /// </summary>
  public interface IFrameworkTask
  {
    /// <summary>
    /// Vrátí info ohladně uživatele a jeho grupy v system
    /// </summary>
    /// <param name="taskIdent"></param>
    /// <param name="autorType"></param>
    /// <returns></returns>
    string GetAuthorItems(string taskIdent, FrameworkConstants.EnumAutorType autorType);

    /// <summary>
    /// Assembly aplikace
    /// </summary>
    System.Reflection.Assembly AssemblyApplication { get; }

    /// <summary>
    /// Vrátí informace o tom zda má povoleno na lokálním systému pracovat na UserDir nebo na AppDir
    /// </summary>
    /// <param name="dirType"></param>
    /// <returns></returns>
    string GetDirSpecial(FrameworkConstants.EnumDirSpecial dirType);

    /// <summary>
    /// Vrátí informace ohladně povolení užívatele ke komunikaci s serverem
    /// </summary>
    bool ServerCommunEnabled { get; }

    /// <summary>
    /// True v případě že uživatel je přihlášen
    /// </summary>
    bool UserLoggedYes { get; }

    /// <summary>
    /// True v případě že aplikace umožnuje data uživatele ukldat na server
    /// </summary>
    bool UserDataSend { get; }

    /// <summary>
    /// IDent uživatele
    /// </summary>
    string UserIdent { get; }

    /// <summary>
    /// Jednotný ident uživatele
    /// </summary>
    string UserIdentUniform { get; }

    /// <summary>
    /// Cílová oblast
    /// </summary>
    string TargetArea { get; }

    /// <summary>
    /// Cílové umístění
    /// </summary>
    string TargetLocation { get; }

    /// <summary>
    /// Typ uživatele
    /// </summary>
    FrameworkConstsBase.EnumUserType UserType { get; }

    /// <summary>
    /// Dodatečné grupy
    /// </summary>
    FrameworkConstsBase.EnumUserType UserExtraGroups { get; }

    /// <summary>
    /// Vrátí informace ohladně obecného nasatvení dostupné pro všechny uživately
    /// </summary>
    EvtaDor.FileStorage.IFileStorage ServerAppDataFiles { get; }

    /// <summary>
    /// Vrátí informace ohladně nastávení uživatele
    /// </summary>
    EvtaDor.FileStorage.IFileStorage ServerUserDataFiles { get; }


    /// <summary>
    /// Prevede jmeno souboru na jmeno se jmenem jazyka (jmeno_cs.suffix)
    /// </summary>
    /// <param name="fileNameBase"></param>
    /// <param name="extensionType"></param>
    /// <returns></returns>
    string GetFileNameWithLanguageAndExtension(string fileNameBase, EnumExtensionType extensionType);

    /// <summary>
    /// Lokální nastavení aplikace
    /// </summary>
    AppConfigMain AppSetupLocal { get; }

    /// <summary>
    /// Dotaz na akci okolí frameworku
    /// </summary>
    void AskAction(EnumFrameworkAskAction askAction);

    /// <summary>
    /// Nastaví stav tlačítek podle jmen
    /// </summary>
    bool ControlButtonsState(EnumControlButtonState controlButtonState, params string[] buttonsNames);

    /// <summary>
    /// Ulozi data do sobeku klienta 
    /// <param name="sendToServer">Kam se ma odeslat 
    /// <param name="data">T je trida s atributy
    /// <param name="fileName">Jmeno souboru</param>    /// </summary>
    void DataToServerClass<T>(FrameworkConstants.EnumCommunWithServer sendToServer, string fileName = null, T data = null) where T : class, new();

    /// <summary>
    /// Odeslani informace na server ve forme byte array - data může být nulová pokud  se posílají informace ohladně povoleni atd
    /// </summary>
    void DataToServer(FrameworkConstants.EnumCommunWithServer sendToServer, string fileName = null, object data = null);

    /// <summary>
    /// Setup nasatveni na server pro frameworku a ostatní itemy
    /// </summary>
    SetupServer ServerSetup { get; }

    /// <summary>
    /// Akutální čas serveru(nebo lokálního pc, pokud string url je prazdný
    /// </summary>
    DateTime DateTimeActual { get; }

    /// <summary>
    /// Information about support informaio about user skil
    /// </summary>
    UniversalDataV3.PersonalInfo.SupVisionInfo SupVisionInfo { get; }

    // Úspora
    void Uspora(bool usporaNo = false);

    // Nastavení monitoru
    SetupMonitor SetupMonitor { get; }

    // Hlavní okno
    System.Windows.Window WinMain { get; set; }

    // Konfigurace tasků v modulu
    FrmModuleTasksConfig TasksInModule { get; }

    // Umístění nastavení tasku
    EvtaDor.DirsAndFiles.SpecialDirs.EnumLocationType TaskSetupLocation { get; }

    // Povolení vstupu
    bool InputEnable { get; set; }

    // Hlavní konfigurace
    ConfigMain ConfigMain { get; }

  }
}
