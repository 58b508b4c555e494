/*
 * Tests the rehabilitation program's non-GUI paths on a private temp copy of the module and
 * framework data. The constructor boots the framework, runs the main window's load handler on it,
 * and then sets the sensor's USB settings through the shared settings object. Each test after that
 * uses this booted state. The sensor tests feed raw frames through the loopback helpers and poll
 * the task's data from the test thread. Dispose clears the server-dir environment variable and
 * deletes the temp tree.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Threading;
using System.Windows.Threading;
using EvtaDor.DialogsWPF;
using EvtaDor.Math;
using EvtaDor.Server;
using EvtaDor.Xml;
using FrameworkClasses.Common;
using FrameworkClasses.ModuleBase;
using FrameworkClasses.TaskBase;
using Module.Tasks.TaskMoveEmpty;
using Module.Tasks.TaskRehabDesk;
using PohybTest;
using SensorsBaseApp;
using SensorsBaseApp.Data;
using UniversalDataV3.Values;
using UniversalDataV3.ValuesInfos;
using UniversalDataV3.ValuesItems;
using Utils;
using MainWindow = WindowsRehabMovement.MainWindow;
using WindowsRehabMovement.Data;
using Xunit;
using static ProjectTests.FTStub;

namespace ProjectTests.WindowsRehabMovementTests
{
    /// <summary>
    /// The rehabilitation program's non-GUI paths: its module config and texts booted by the framework (behind a
    /// refused licence), the sensor played through the FTD2XX stand-in into a task, the exercise recording and the
    /// picture sets.
    /// </summary>
    [Collection("FTD2XX")]
    public class RehabTests : IDisposable
    {
        /// <summary>
        /// A fresh folder for each test instance, so parallel runs and leftover files from earlier
        /// runs can't mix.
        /// </summary>
        readonly string dir = Path.Combine(Path.GetTempPath(), "rehab" + Guid.NewGuid().ToString("N"));

        readonly FrameworkCommon framework;
        /// <summary>
        /// The same settings object that the first config tab edits; the sensor test changes its
        /// range while a task is running.
        /// </summary>
        readonly SensorsSetup pages;

        /// <summary>
        /// Starts as the program does (its window's Loaded handler on the booted framework), then sets the sensor
        /// through the settings object that the framework's config pages hold, as a user does.
        /// </summary>
        public RehabTests()
        {
            FTStub_SetDevices("Sensor IMU|SNS001");
            FTStub_SetLoopback(0, 0);
            var setup = SensorsForApp.Setup; // a first run: no settings file, nothing loaded yet
            File.Delete(Path.Combine(setup.FilePath, setup.FileName + "." + setup.FileExtension));
            setup.IsLoaded = false;
            framework = Boot();
            // Built without running its constructor, so no WPF window is created; only the private
            // framework field is set before the Loaded handler runs.
            var window = FormatterServices.GetUninitializedObject(typeof(MainWindow));
            typeof(MainWindow).GetField("framework", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(window, framework);
            Call(window, "WindowOnLoaded", null, null);
            // The first config tab carries the sensor settings; the writes below stand in for a
            // user editing that page.
            var it = pages = (SensorsSetup)Field<List<TabControlItemgInfo>>(framework, "tabConfigApp")[0].dataToFromPage;
            it.connectType = SensorsSetup.EnumConnectType.USBFTDI;
            it.sensorUSBFTDIIdent = "SNS001";
            it.sensorOrientation = SensorsSetup.EnumOrientation.XfrontYrightZdown;
            it.queueEnable = false;
            it.everageType = EnumEverageType.Simple;
            // Two samples per average: each output is the mean of the newest frame and the one
            // before it.
            it.everageCount = 2;
            it.CalibRange01Yes = false;
        }

        public void Dispose()
        {
            // Cleared so that a later test in the collection doesn't serve from this instance's
            // deleted folder.
            Environment.SetEnvironmentVariable(HttpServeDirAndFileUtils.ServerDirSetting, null);
            if (Directory.Exists(dir)) Directory.Delete(dir, true);
        }

        FrameworkCommon Boot()
        {
            // Walks up from the test binaries until it finds the folder that holds 010_Module,
            // which marks the repository root.
            var repo = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
            while (!Directory.Exists(Path.Combine(repo.FullName, "010_Module"))) repo = repo.Parent;
            // The module data is copied before the framework data, and copies overwrite, so a file
            // present in both ends up as the framework's version.
            foreach (string data in new[] { "010_Module/Data", "005_FrameworkClasses/Data" })
            {
                string from = Path.Combine(repo.FullName, data);
                foreach (string file in Directory.GetFiles(from, "*", SearchOption.AllDirectories))
                {
                    string to = Path.Combine(dir, file.Substring(from.Length + 1));
                    Directory.CreateDirectory(Path.GetDirectoryName(to));
                    File.Copy(file, to, true);
                }
            }
            // Both setup locations are set to InPath, so the framework keeps its settings under
            // dir and not in the user's profile.
            File.WriteAllText(Path.Combine(dir, "AppConfigSetup.xml"), "<AppConfigSetup><SetupLocationFramework>InPath</SetupLocationFramework><SetupLocationUser>InPath</SetupLocationUser></AppConfigSetup>");
            Environment.SetEnvironmentVariable(HttpServeDirAndFileUtils.ServerDirSetting, Path.Combine(dir, "server"));
            var framework = new FrameworkCommon { AppNameCode = "B", AssemblyApplication = typeof(TaskMoveEmptyMain).Assembly, dirBase = dir };
            Assert.True(framework.Load("AppConfigMain.xml"));
            return framework;
        }

        static void WaitFor(Func<bool> done)
        {
            // Polls up to 500 times at 10 ms, about 5 s; the final Assert checks the condition
            // once more, so a timeout fails the test.
            for (int i = 0; i < 500 && !done(); i++) Thread.Sleep(10);
            Assert.True(done());
        }

        /// <summary>Runs what the receive thread queued for this (the task's UI) thread.</summary>
        static void RunQueued()
        {
            var frame = new DispatcherFrame();
            // Background is below the priorities that work is normally queued at, so everything
            // the receive thread posted runs before this callback ends the nested frame.
            Dispatcher.CurrentDispatcher.BeginInvoke(DispatcherPriority.Background, (Action)(() => frame.Continue = false));
            Dispatcher.PushFrame(frame);
        }

        static object Call(object task, string method, params object[] args)
        {
            return task.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.FlattenHierarchy).Invoke(task, args);
        }

        static T Field<T>(object task, string name)
        {
            // GetField on a derived type doesn't return a base class's private fields, so each
            // base type is searched in turn.
            for (Type t = task.GetType(); t != null; t = t.BaseType)
            {
                FieldInfo f = t.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
                if (f != null) return (T)f.GetValue(task);
            }
            throw new MissingFieldException(name);
        }

        [Fact]
        public void ModuleConfigListsTheTasksWithTheirTextsAndSubTasks()
        {
            var entries = framework.TaskEntries().ToList();
            // 15 entries but 14 distinct types: one task type is listed twice, and that type is
            // the desk task with its two variants.
            Assert.Equal(15, entries.Count);
            Assert.Equal(14, entries.Select(e => e.taskType).Distinct().Count());
            Assert.All(entries, e => Assert.NotNull(e.textPrefix));
            Assert.Equal("Kostka", FrameworkCommon.GetText("TitleShort", "TaskMoveCube", entries[1].textPrefix));
            Assert.Equal("Kalibrace nuly", FrameworkCommon.GetText("CalibZero", "MoveMeter", entries.Last().textPrefix));
            var desk = entries.Where(e => e.taskType == typeof(TaskRehabDeskMain)).ToList();
            Assert.Equal(new object[] { TaskRehabDeskMain.EnumTaskType.BallOnDesk, TaskRehabDeskMain.EnumTaskType.Labyrinth },
                desk.Select(e => ((TaskParamsBase)e.taskParam).paramSimple));
            Assert.Equal(Path.Combine(dir, "AppData"), framework.GetDirSpecial(FrameworkConstants.EnumDirSpecial.ApplicationData));
            // The labyrinth entry's picture was copied from the module data into the AppData
            // folder that the special-directory lookup resolves to.
            Assert.True(File.Exists(Path.Combine(dir, "AppData", desk[1].pictureName + ".png")));
        }

        [Fact]
        public void SensorFramesReachTheTaskAveragedAsAnglesRangeAndCalibration()
        {
            var task = new TaskMoveEmptyMain();
            var data = Field<DataMovement>(task, "moveData");
            Call(task, "TaskOnInit");
            // rangeMin, rangeCenter and rangeMax are set after TaskOnInit, so the test shows the
            // running task reads range edits made on the page.
            pages.rangeMin = -40; pages.rangeCenter = 0; pages.rangeMax = 20; // on the config page while the task runs
            try
            {
                // the average of the last 2 samples, its tilt angles and roll mapped on -40..0..20 to -1..1 (computed last)
                Inject(0, ":D A=0 0 16384#");
                WaitFor(() => data.outAz == 16384);
                // With 2-sample averaging, ay = (0 + 16384) / 2 = 8192. The roll of 26.565 is
                // above the max of 20, and the mapped value reads 1.
                Inject(0, ":D A=0 16384 16384#");
                WaitFor(() => data.RollPozNegOne == 1);
                Assert.Equal(new[] { 8192, 0, 26.565 }, new[] { data.outAy, data.Pitch, data.Roll }.Select(v => Math.Round(v, 3)));
                Inject(0, ":D A=0 -8192 16384#");
                WaitFor(() => Math.Round(data.RollPozNegOne, 3) == 0.702);
                // The newest two samples give ay = (16384 + -8192) / 2 = 4096.
                Assert.Equal(4096, data.outAy);
                Inject(0, ":D A=4096 -16384 16384#");
                WaitFor(() => Math.Round(data.RollPozNegOne, 3) == -0.916);
                // Here ay = (-8192 + -16384) / 2 = -12288 and ax = (0 + 4096) / 2 ≈ 2048, which
                // tilts the pitch to 5.711.
                Assert.Equal(new[] { -12288, 5.711, -36.657 }, new[] { data.outAy, data.Pitch, data.Roll }.Select(v => Math.Round(v, 3)));

                // range calibration (the task's CalibRange button) from the roll now: -36 +-5, widened by the next
                // samples on the task's thread
                Calibration.CalibRange01.Start(ref data);
                // The roll of -36.657 is taken as -36; the range becomes center -36 with 5 on each
                // side.
                Assert.Equal(new[] { -41, -36, -31 }, new[] { SensorsForApp.Items.rangeMin, SensorsForApp.Items.rangeCenter, SensorsForApp.Items.rangeMax });
                // Averaged with the previous frame, the roll moves to about -26, above the max of
                // -31, so the range is widened upward.
                Inject(0, ":D A=0 0 16384#");
                WaitFor(() => data.RollPozNegOne == 1);
                // The widened range and the info text are written on the task's thread, so its
                // queued work has to run before the asserts.
                RunQueued();
                Assert.Equal(-26, SensorsForApp.Items.rangeMax);
                Assert.StartsWith("<<< Min = -41, Stred = -36, Max = -26 ---> Hodnota = -26st", Field<InfoItemGener<string>>(task, "infoItemTextGlobal").Value);
                Calibration.CalibRange01.End();

                Call(task, "CalibZeroFromTask");
                // Zero calibration takes the current roll. It also turns on range calibration in
                // the shared settings, which the constructor had switched off.
                Assert.Equal(data.Roll, Field<double>(task, "calibZeroRoll"));
                Assert.True(SensorsForApp.Items.CalibRange01Yes);
            }
            finally { Call(task, "TaskOnClose"); }
            // Closing the task writes a final command to device 0; only the tail of the bytes
            // written is checked.
            Assert.EndsWith(":C V=5 D=0#", System.Text.Encoding.ASCII.GetString(TakeWritten(0)));
        }

        [Fact]
        public void RecordingPlaysItsKeyframesAndTheUserFigureAveragesTheLastTen()
        {
            var list = new DataValueInfoList("Cviceni");
            // The Repeat flag and the Body track are stored under enum names, and the recording is
            // found by these keys.
            list.Items.Add<DataValuePrimitiveBool>(Predcvicovani.EnumPredcvicGlobal.Repeat.ToString()).Value = true;
            var body = list.Items.Add<DataValueItemsTimeSpanPoint3DInt32>(EnumTransXYZ.Body.ToString());
            body.AddValue(new ItemTimeSpanPoint3DInt32(0, 0, 0, TimeSpan.FromSeconds(0)));
            body.AddValue(new ItemTimeSpanPoint3DInt32(50, 0, -20, TimeSpan.FromSeconds(1)));
            body.AddValue(new ItemTimeSpanPoint3DInt32(50, 0, -20, TimeSpan.FromSeconds(2)));
            // The round trip through an XML file makes the playback use the loaded copy and not
            // the objects built in memory.
            Assert.True(XmlSerialization.ClassToXmlFile(dir, "CviceniVzorI.xml", list));
            var loaded = XmlSerialization.XmlFileToClass<DataValueInfoList>(dir, "CviceniVzorI.xml");
            Predcvicovani.PredcvicList = loaded;
            Predcvicovani.Start();
            Predcvicovani.Stop();

            var work = new PredcvicWork { values = loaded.Items.All.OfType<DataValueItemsTimeSpanPoint3DInt32>().Single().Values };
            var angles = new Values();
            work.SegmentNew(angles);
            Assert.True(work.Step(angles));
            Assert.True(work.Step(angles));
            // After two steps of the first segment (0,0,0 to 50,0,-20), the angles are 10, 0 and
            // -4, which is one fifth of the way.
            Assert.Equal(new[] { 10.0, 0, -4 }, new[] { angles.AngleX, angles.AngleY, angles.AngleZ });
            work.SegmentNew(angles);
            // The second segment has equal endpoints, so a step there reports no movement.
            Assert.False(work.Step(angles));
            work.SegmentNew(angles);
            // A third segment would run past the last keyframe; the index reads -1 and the angles
            // stay at the final 50.
            Assert.Equal(-1, work.index);
            Assert.Equal(50, angles.AngleX);

            var prumer = new Prumer();
            for (int i = 0; i < 3; i++) prumer.Add(new Values { AngleX = 30, AngleZ = -10 });
            // Three samples of 30 average to 9 = 90 / 10, so the divisor is ten whatever the
            // count, and empty slots count as zero.
            Assert.Equal(9, prumer.Prum().AngleX, 6);
            Assert.Equal(-3, prumer.Prum().AngleZ, 6);
            for (int i = 0; i < 10; i++) prumer.Add(new Values { AngleY = i });
            // Ten new samples push out the three earlier ones: AngleY averages (0 + … + 9) / 10 =
            // 4.5 and AngleX falls back to 0.
            Assert.Equal(4.5, prumer.Prum().AngleY, 6);
            Assert.Equal(0, prumer.Prum().AngleX);

            // Resets the shared static list and restarts with no recording, so other tests don't
            // get this one.
            Predcvicovani.PredcvicList = null;
            Predcvicovani.Start();
        }

        [Fact]
        public void PictureSetsAreDrawnWithoutRepeatsWithTheFileOfEachIdent()
        {
            string dir = Path.Combine(this.dir, "Sets");
            foreach (string set in new[] { "S1", "S2" })
            {
                Directory.CreateDirectory(Path.Combine(dir, set));
                File.WriteAllText(Path.Combine(dir, set, "A-" + set + ".png"), "");
            }
            File.WriteAllText(Path.Combine(dir, "S2", "B-x.wav"), "");
            var sets = new SourceDirsAndFiles { Idents = new[] { "A-", "B-" }, Directory = dir, NextByIdent = "A-" };
            // Two draws for A- return the two distinct files, one from each set, so a set isn't
            // repeated until all of them are used.
            string first = sets.GetByIdent("A-");
            string second = sets["A-"];
            Assert.Equal(new[] { "A-S1.png", "A-S2.png" }, new[] { first, second }.Select(Path.GetFileName).OrderBy(f => f));
            // B- is found only in S2, and its result follows the set chosen by the second draw,
            // because NextByIdent is A-.
            Assert.Equal(second.Contains("S2") ? Path.Combine(dir, "S2", "B-x.wav") : null, sets.GetByIdent("B-"));
            // C- isn't among the Idents, so no file is returned for it.
            Assert.Null(sets["C-"]);
            sets.Mode = SourceDirsAndFiles.EnumMode.AutoReload;
            sets.Next();
            Assert.NotNull(sets.GetByIdent("A-"));
            sets.Clear();
            // After Clear, nothing is returned until the sets are loaded again.
            Assert.Null(sets.GetByIdent("A-"));
        }
    }
}
