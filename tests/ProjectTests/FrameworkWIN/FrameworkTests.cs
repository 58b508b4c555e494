/*
 * Boots the framework's non-GUI loading on copies of the shipped data files in a fresh temp folder
 * and checks what it builds: task discovery and pruning, texts, licence state, and the files it
 * writes to a local server folder. Boot copies the data, optionally lets a test edit the config
 * folder, points the server-folder environment setting at the temp folder, and then calls Load.
 * Dispose undoes the environment setting and deletes the folder. xUnit creates a new instance for
 * each test, so each test gets its own folder. UserAndPswd.actualUserState is static and is read
 * straight after each boot. The TimeTask and GraphicsTheme tests need no boot.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using EvtaDor.Server;
using EvtaDor.Xml;
using System.Reflection;
using FrameworkClasses.Common;
using FrameworkClasses.TaskBase;
using FrameworkClasses.Tasks.TaskValidity;
using FrameworkClasses.Utils;
using Xunit;
using State = FrameworkClasses.Common.FrameworkConstsBase.EnumUserState;
using Send = FrameworkClasses.Common.FrameworkConstants.EnumCommunWithServer;

namespace ProjectTests.FrameworkWINTests
{
    /// <summary>
    /// The framework booted (FrameworkCommon.Load, the non-GUI part of Init) on the data files that ship with
    /// CommonTestsAndGamesWIN03 and the framework, in a temp folder; no user code is valid there.
    /// </summary>
    public class FrameworkTests : IDisposable
    {
        /// <summary>
        /// A GUID in the name keeps each test instance's folder separate from the others.
        /// </summary>
        readonly string dir = Path.Combine(Path.GetTempPath(), "fw" + Guid.NewGuid().ToString("N"));

        string Server(params string[] parts)
        {
            // Builds paths under server/WebUsersData4. For example, Server("Permission", "x.xml")
            // gives dir/server/WebUsersData4/Permission/x.xml.
            return Path.Combine(new[] { dir, "server", "WebUsersData4" }.Concat(parts).ToArray());
        }

        FrameworkCommon Boot(Action<string> edit = null)
        {
            // Walks up from the test binaries until a folder containing 001_Module appears, which
            // marks the repository root.
            var repo = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
            while (!Directory.Exists(Path.Combine(repo.FullName, "001_Module"))) repo = repo.Parent;
            foreach (string data in new[] { "001_Module/Data", "005_FrameworkClasses/Data" })
            {
                string from = Path.Combine(repo.FullName, data);
                foreach (string file in Directory.GetFiles(from, "*", SearchOption.AllDirectories))
                {
                    // Keeps each file's path relative to its Data folder, so both Data trees merge
                    // into the one temp folder. A file from the second tree overwrites one with
                    // the same relative path.
                    string to = Path.Combine(dir, file.Substring(from.Length + 1));
                    Directory.CreateDirectory(Path.GetDirectoryName(to));
                    File.Copy(file, to, true);
                }
            }
            // Setups in the temp folder instead of beside the test assembly.
            File.WriteAllText(Path.Combine(dir, "AppConfigSetup.xml"), "<AppConfigSetup><SetupLocationFramework>InPath</SetupLocationFramework><SetupLocationUser>InPath</SetupLocationUser></AppConfigSetup>");
            // The callback runs after the copy and before Load, so it can rewrite the config files
            // that Load will read.
            if (edit != null) edit(Path.Combine(dir, "AppData", "00Configs"));
            // Load writes server records under this folder. Dispose sets it back to null so it
            // does not reach other tests.
            Environment.SetEnvironmentVariable(HttpServeDirAndFileUtils.ServerDirSetting, Path.Combine(dir, "server"));
            var framework = new FrameworkCommon { AppNameCode = "M", AssemblyApplication = typeof(FrameworkCommon).Assembly, dirBase = dir };
            // A false result fails the test here, before any test inspects a half-loaded
            // framework.
            Assert.True(framework.Load("AppConfigMain.xml"));
            return framework;
        }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable(HttpServeDirAndFileUtils.ServerDirSetting, null);
            if (Directory.Exists(dir)) Directory.Delete(dir, true);
        }

        [Fact]
        public async Task StartListsValidityTaskWithItsTexts()
        {
            var framework = Boot();
            // Single() also checks that the shipped config yields exactly one task entry.
            var entry = framework.TaskEntries().Single();
            Assert.Equal(typeof(TaskValidityMain), entry.taskType);
            Assert.Equal("Validity", entry.taskName);
            Assert.Equal("VA", entry.textPrefix);
            // Assert.Same checks that the entry refers to the very config object in the module
            // tree, not to a copy.
            Assert.Same(framework.TasksInModule.sections[0].groups[0].blocks[0].tasks[0], entry.frmTask);

            Assert.Equal("Platnost", FrameworkCommon.GetText("TitleShort", entry.taskName, entry.textPrefix));
            Assert.Equal("Úroveň", FrameworkCommon.GetText("APLevel"));
            Assert.Equal("Zpět", FrameworkCommon.GetText("Back", entry.taskName, entry.textPrefix));
            // Without a task name and prefix the key is not found and the result is null. The next
            // line asks for a missing key to come back as the key in square brackets instead.
            Assert.Null(FrameworkCommon.GetText("TitleShort"));
            Assert.Equal("[TitleShort]", FrameworkCommon.GetText("TitleShort", null, null, null, FrameworkCommon.EnumGetText.KeyInBrackes));
            Assert.Equal("Testy a hry: úlohy pro trénink a měření.", new FrameworkClasses.ModuleBase.ModuleMainBase().Info);

            // No user code exists in the temp folder, so the state stays None and nobody is logged
            // in.
            Assert.Equal(State.None, UserAndPswd.actualUserState);
            Assert.False(framework.UserLoggedYes);
            Assert.True(File.Exists(Path.Combine(dir, "Setup", "Framework", "UserSetupCommun.xml")));
            Assert.EndsWith(Path.Combine("Setup", "CommonTestsAndGames", "Tasks"), framework.GetDirSpecial(FrameworkConstants.EnumDirSpecial.AppTasksSetup));
            // Booting writes exactly one file into the StartUp server folder.
            Assert.Single(Directory.GetFiles(Server("StartUp")));
            // The config dialog's monitor lists.
            var types = await framework.ServerAppDataFiles.LoadFileAsXmlClass<MonitorsTypesAndFiles>("10MonitorConfig", "MonitorsTypes.xml");
            // The monitor list names a parameter file without its extension, so ".xml" is appended
            // before loading it.
            Assert.Equal(1920, (await framework.ServerAppDataFiles.LoadFileAsXmlClass<MonitorsParams>("10MonitorConfig", types.monitorsFiles[0].monitorsFile + ".xml")).Monitors[0].resWidth);
        }

        [Fact]
        public void LicenceRefusesWrongCheckLettersAndAPermissionRecordDoesNotLogTheRefusedUserIn()
        {
            Directory.CreateDirectory(Path.Combine(dir, "Setup", "Framework"));
            // The setup file is written before Boot, so Load reads this stored ident and password.
            File.WriteAllText(Path.Combine(dir, "Setup", "Framework", "UserSetupCommun.xml"),
                "<SetupServer><UserLoggedYes>true</UserLoggedYes><UserIdent>0001-000123</UserIdent><UserPswd>MAA-AAAA-XQZ</UserPswd></SetupServer>");
            // The server blocks this ident: that must not turn the refused code into a logged (blocked) user.
            Directory.CreateDirectory(Server("Permission"));
            // The permission file name is the ident without its dash, which matches the UserIdent
            // inside the record.
            File.WriteAllText(Server("Permission", "0001000123.xml"), "<UserPermission><UserIdent>0001000123</UserIdent><State>Stoped</State></UserPermission>");
            var framework = Boot();
            // The expected state is the check-letter error, not one coming from the Stoped
            // permission record, so the refused code never reaches the permission step.
            Assert.Equal(State.ErrCrcPswd, UserAndPswd.actualUserState);
            Assert.False(framework.UserLoggedYes);
            Assert.Equal(FrameworkConstsBase.EnumUserType.None, framework.UserType);

            var setup = framework.ServerSetup;
            // Direct checks: a three-digit ident is rejected as an ident error. The next check
            // uses a ten-digit ident with a six-character password and gets a password error
            // instead.
            setup.userIdent = "123";
            UserAndPswd.UserCheck("M", DateTime.Now, setup);
            Assert.Equal(State.ErrUserIdent, UserAndPswd.actualUserState);
            setup.userIdent = "0001000123";
            setup.userPswd = "MAAAAA";
            UserAndPswd.UserCheck("M", DateTime.Now, setup);
            Assert.Equal(State.ErrUserPswd, UserAndPswd.actualUserState);
        }

        [Fact]
        public void DiscoveryPrunesItemsNotEnabled()
        {
            var framework = Boot(configs =>
            {
                // Section SB has no groups and group G2 has no blocks. Both are expected to
                // disappear after pruning.
                File.WriteAllText(Path.Combine(configs, "ModuleTasks.xml"), @"<ModuleConfig><Sections>
<Section Name='A' Ident='SA'><Groups><Group Name='G1'><Blocks><Block Name='B'><Items>
  <Task Ident='T1' Class='FrameworkClasses.Tasks.TaskValidity.TaskValidityMain' /><Task Ident='T2' Class='FrameworkClasses.Tasks.TaskValidity.TaskValidityMain-2' />
  <Text File='Info.txt' /><Task Class='NoSuch.Task' /></Items></Block></Blocks></Group>
  <Group Name='G2' Ident='G2'><Blocks /></Group></Groups></Section>
<Section Name='B' Ident='SB'><Groups /></Section></Sections></ModuleConfig>");
                string main = Path.Combine(configs, "Main.xml");
                // The enabled list names section SA and task T2, so T1 is pruned. The ExItem adds
                // a group X with the text Ex.txt as the first group of section A.
                File.WriteAllText(main, File.ReadAllText(main).Replace("</ConfigMain>",
                    "<EnItems><EnItem Ident='SA' /><EnItem Ident='T2' /></EnItems><ExItems><ExItem Section='A' Group='X' Text='Ex.txt' PosGrp='First' /></ExItems></ConfigMain>"));
            });
            var section = framework.TasksInModule.sections.Single();
            // X comes before G1 because of PosGrp='First'. G2 is gone because it is empty.
            Assert.Equal(new[] { "X", "G1" }, section.groups.Select(g => g.Name));
            var items = section.groups[1].blocks[0].tasks;
            // The surviving items are T2, the text item and the unknown-class task. The last two
            // have no Ident, so they read as empty strings.
            Assert.Equal(new[] { "T2", "", "" }, items.Select(i => i.Ident));
            // The "-2" suffix on T2's class name still resolves to TaskValidityMain.
            Assert.Equal(typeof(TaskValidityMain), ((FrmTaskConfig)items[0]).moduleItems.Single().taskType);
            // A class that cannot be found stays in the tree but has null moduleItems.
            Assert.Null(((FrmTaskConfig)items[2]).moduleItems);
            Assert.Equal("Ex.txt", ((FrmTextConfig)section.groups[0].blocks[0].tasks[0]).File);
        }

        [Fact]
        public void ResultsGoToTheLocalServerFolder()
        {
            var framework = Boot();
            // The score call passes the task name and a filled record. The next two calls send
            // plain text, and the last builds and sends an SrvUserSetCode record of its own.
            framework.DataToServer(Send.TaskScore, "Validity", new SrvUserTaskInfo { Task = "Validity", Level = 3, Score = 80, Time = 12 });
            framework.DataToServer(Send.TechMsgUser, null, "Ahoj");
            framework.DataToServer(Send.TechMsgApp, null, "not enabled");
            framework.DataToServerClass<SrvUserSetCode>(Send.SetCodeInfo);

            // With no user logged in, the ident is ten zeros. It prefixes the score file name
            // before the task name.
            var score = XmlSerialization.XmlStringToClass<SrvUserTaskInfo>(File.ReadAllText(Directory.GetFiles(Server("TasksScore"), "0000000000_Validity_*.xml").Single()));
            // The framework adds the app code, app name, target area, ident, the placeholder
            // password "---" and the user state to the fields the test set.
            Assert.Equal(new object[] { "Validity", 3, 80, 12, "M", "CommonTestsAndGames", "CZ", "0000000000", "---", State.None },
                new object[] { score.Task, score.Level, score.Score, score.Time, score.AppCode, score.AppName, score.TargetArea, score.UserIdent, score.UserPswd, score.UserState });
            Assert.Equal("Ahoj", XmlSerialization.XmlStringToClass<SrvUserTechMsg>(File.ReadAllText(Directory.GetFiles(Server("TechMsgUser")).Single())).Text);
            Assert.Single(Directory.GetFiles(Server("SetCode")));
            Assert.False(Directory.Exists(Server("TechMsgApp")));
        }

        [Fact]
        public void TheTaskDeviceInfoHoldsTheSupervisorOfTheFramework()
        {
            var framework = Boot();
            framework.SupVisionInfo.Name = "MUDr. Nová";
            framework.SupVisionInfo.Contact = "777 123 456";
            var entry = framework.TaskEntries().Single();
            // The task is built the way the framework starts one: instance, framework reference,
            // start-up params, then the Created action, in that order.
            var task = (TaskValidityMain)Activator.CreateInstance(entry.taskType);
            ((IModuleTask)task).Framework = framework;
            ((IModuleTask)task).StartUpParams(entry);
            ((IModuleTask)task).AppMainAction(FrameworkConstants.EnumAppAction.Created);
            task.TaskDescItemAdd(EnumTaskDescItem.Desc, "Platnost kódu"); // no framework task gives a description
            task.MeasureData.Start(); // a measuring task starts its record
            // MeasureSetAppAndTaskInfo is non-public, so it is invoked by reflection. It copies
            // the app and task info, including the supervisor, into the measurement's device
            // record.
            typeof(TaskValidityMain).GetMethod("MeasureSetAppAndTaskInfo", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(task, new object[] { true });

            // A fresh MeasureData reads the supervisor back from the device record only. No
            // address was set, so the middle field comes back empty.
            var back = new UniversalDataV3.Measure.MeasureData("Validity"); // as the store reads a measurement
            back.SupVisionFromDevice(task.MeasureData.Device);
            Assert.Equal(new[] { "MUDr. Nová", "", "777 123 456" }, new[] { back.supVision.NameXML, back.supVision.AddressXML, back.supVision.ContactXML });
        }

        [Fact]
        public void TimeTaskMeasuresAndCountsDown()
        {
            var time = new TimeTask();
            time.TimeStart();
            Thread.Sleep(60);
            time.TimeStop();
            // The total is read right after the stop. The sleep that follows checks that a stopped
            // timer no longer grows: TimeLeft still equals this total.
            TimeSpan total = time.TimeTotal;
            Thread.Sleep(30);
            Assert.InRange(total.TotalMilliseconds, 50, 1000);
            Assert.Equal(total, time.TimeLeft);
            Assert.False(time.IsTimeRun);

            var steps = new List<TimeSpan>();
            int timeOuts = 0;
            // Counts down 80 ms. Each report goes into steps, and the timeout adds its tag (1) to
            // timeOuts.
            time.TimeToZero(TimeSpan.FromMilliseconds(80), steps.Add, tag => timeOuts += (int)tag, 1);
            time.TimeTick();
            Thread.Sleep(100);
            time.TimeTick();
            time.TimeTick();
            // Only the first tick reports a remaining time, close to 80 ms. The tick after the 100
            // ms sleep reaches zero and fires the timeout once, and the third tick finds the
            // countdown already over.
            Assert.True(steps.Single() > TimeSpan.FromMilliseconds(50));
            Assert.Equal(1, timeOuts);
            Assert.False(time.IsTimeRun);

            // Wait completes only on a tick after 30 ms have passed. The sleep alone does not
            // complete it.
            var wait = time.Wait(TimeSpan.FromMilliseconds(30));
            time.TimeTick();
            Assert.False(wait.IsCompleted);
            Thread.Sleep(50);
            time.TimeTick();
            Assert.True(wait.IsCompleted);

            time.TimeStart();
            // A 1 ms wait started while a measurement runs leaves the measurement running. Its
            // timeout adds 1 more, which brings the count to 2.
            time.TimeToWait(TimeSpan.FromMilliseconds(1), null, tag => timeOuts += (int)tag, 1);
            Assert.True(time.IsMeasureRun);
            Thread.Sleep(20);
            time.TimeTick();
            Assert.Equal(2, timeOuts);
        }

        [Fact]
        public void ThemeKeepsOnlyTheLoadedColorStops()
        {
            var theme = XmlSerialization.XmlStringToClass<GraphicsTheme>("<GraphicsTheme><GraphicsItems><GraphicsItem Name='BrushGroups'>"
                + "<ColorStops><ColorStop r='255' g='0' b='0' offset='0' /><ColorStop r='0' g='0' b='255' offset='1' /></ColorStops></GraphicsItem></GraphicsItems></GraphicsTheme>");
            // The red channels 255 and 0 come from the two stops in the XML, and no other stops
            // are in the list.
            Assert.Equal(new byte[] { 255, 0 }, theme.graphicsItems.Single().stops.Select(s => s.r));
        }
    }
}
