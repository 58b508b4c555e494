/*
 * Main window that passes user actions to the sensor application. On load it initialises the
 * configuration, and the config button opens the setup window on the configured tabs. The test and
 * measure buttons select the application type, register this window and start the static
 * SensorsApp, while the stop buttons stop it. The storage buttons switch the type to Measure
 * before configuring or browsing storage.
 */
using System;
using System.Windows;
using System.Windows.Controls;



using SensorsBaseApp.Data;
using SensorsBaseApp.Applications;


namespace SensorsBaseApp
{
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Created together with the window; its configuration is initialised in the load handler.
        /// </summary>
        private SensorsForApp sensorsForApp = new SensorsForApp();

        public MainWindow()
        {
            InitializeComponent();
        }

        private void WindowOnLoaded(object sender, RoutedEventArgs e)
        {
            this.Title = "Sensor(s) base application (Test, Measure, Matlab, User) [V1.01]";
            sensorsForApp.ConfigInit();
        }

        private void WindowOnClosing(object sender, System.ComponentModel.CancelEventArgs e)
        {
        }

        private void ButtonConfigOnClick(object sender, RoutedEventArgs e)
        {
            sensorsForApp.setupConfig.Show(SensorsForApp.ConfigTabs);
        }

        private void ButtonTestStartOnClick(object sender, RoutedEventArgs e)
        {
            // AppType and AppMainWindow are set again before each Start, because SensorsApp keeps
            // them as static state shared by both modes.
            SensorsApp.AppType = SensorsApp.EnumAppType.Test;
            SensorsApp.AppMainWindow = this;
            SensorsApp.Start();
        }
        private void ButtonTestStopOnClick(object sender, RoutedEventArgs e)
        {
            SensorsApp.Stop();
        }

        private void ButtonUSConfigOnClick(object sender, RoutedEventArgs e)
        {
            // Storage actions belong to measure mode, so the type is switched before the call.
            SensorsApp.AppType = SensorsApp.EnumAppType.Measure;
            SensorsApp.Storage.Configure();
        }
        private void ButtonUSBrowseOnClick(object sender, RoutedEventArgs e)
        {
            SensorsApp.AppType = SensorsApp.EnumAppType.Measure;
            SensorsApp.Storage.Browse();
        }
        private void ButtonMeasureStartOnClick(object sender, RoutedEventArgs e)
        {
            SensorsApp.AppType = SensorsApp.EnumAppType.Measure;
            SensorsApp.AppMainWindow = this;
            SensorsApp.Start();
        }
        private void ButtonMeasureStopOnClick(object sender, RoutedEventArgs e)
        {
            SensorsApp.Stop();
        }

        private void ButtonAboutOnClick(object sender, RoutedEventArgs e)
        {
            // Shows a fixed about box with version and author details.
            MessageBox.Show("Version: V01.01.000.000" +
                                        "\n\nAlex Sample" +
                                        "\nalex.sample@lab.example" +
                                        "\nSample University" +
                                        "\n2015", "Application - Info");
        }
    }
}
