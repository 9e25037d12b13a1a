/*
 * Shows one product's name, installed version, change log and log title, with three action
 * buttons. Each button's label, colour and enabled state depend on whether the product is
 * installed, is accessible and has an update. Every dependency property routes its changes to
 * RefreshView, so setting any of them redraws the whole control. One button opens the download URL
 * through the shell. The other two start installs, disable their button while working, and either
 * refresh the view on success or restore the button on failure.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Microsoft.Win32;

namespace Setup.Views
{
    public sealed partial class ProductStatusView : UserControl
    {
        /// <summary>
        /// Each registration passes OnPropertyChanged, so a change to any of these properties
        /// re-renders the control. Default values never fire that callback, which is why the
        /// constructor calls RefreshView itself. ProductName's default comes from StringLookup
        /// rather than being empty.
        /// </summary>
        public static readonly DependencyProperty ProductNameProperty = DependencyProperty.Register(StringLookup.GetString(1528219591), typeof(string), typeof(ProductStatusView), new PropertyMetadata(StringLookup.GetString(1528224914), OnPropertyChanged));

        public static readonly DependencyProperty IsProductInstalledProperty = DependencyProperty.Register(StringLookup.GetString(1528219605), typeof(bool),
            typeof(ProductStatusView), new PropertyMetadata(false, OnPropertyChanged));

        public static readonly DependencyProperty HasAccessProperty = DependencyProperty.Register(StringLookup.GetString(1528219644), typeof(bool),
            typeof(ProductStatusView), new PropertyMetadata(false, OnPropertyChanged));

        public static readonly DependencyProperty ProductInstalledVersionProperty = DependencyProperty.Register(StringLookup.GetString(1528219532), typeof(string), typeof(ProductStatusView), new PropertyMetadata(string.Empty, OnPropertyChanged));

        public static readonly DependencyProperty ProductChangeLogProperty = DependencyProperty.Register(StringLookup.GetString(1528219566), typeof(string), typeof(ProductStatusView),
            new PropertyMetadata(string.Empty, OnPropertyChanged));

        public static readonly DependencyProperty LogTitleProperty = DependencyProperty.Register(StringLookup.GetString(1528219575), typeof(string), typeof(ProductStatusView),
            new PropertyMetadata(string.Empty, OnPropertyChanged));

        public static readonly DependencyProperty HasUpdateProperty = DependencyProperty.Register(StringLookup.GetString(1528232000), typeof(bool), typeof(ProductStatusView),
            new PropertyMetadata(false, OnPropertyChanged));

        public string ProductName { get => (string)GetValue(ProductNameProperty); set => SetValue(ProductNameProperty, value); }

        public bool IsProductInstalled { get => (bool)GetValue(IsProductInstalledProperty); set => SetValue(IsProductInstalledProperty, value); }

        public bool HasAccess { get => (bool)GetValue(HasAccessProperty); set => SetValue(HasAccessProperty, value); }

        public string ProductInstalledVersion { get => (string)GetValue(ProductInstalledVersionProperty); set => SetValue(ProductInstalledVersionProperty, value); }

        public string ProductChangeLog { get => (string)GetValue(ProductChangeLogProperty); set => SetValue(ProductChangeLogProperty, value); }

        public string LogTitle { get => (string)GetValue(LogTitleProperty); set => SetValue(LogTitleProperty, value); }

        public bool HasUpdate { get => (bool)GetValue(HasUpdateProperty); set => SetValue(HasUpdateProperty, value); }

        /// <summary>
        /// The two URLs are plain fields, not dependency properties, so setting them does not call
        /// RefreshView; downloadUrl is read when OpenLinkButton is clicked.
        /// </summary>
        private string changeLogUrl;

        private string downloadUrl;

        public string GetChangeLogUrl() => changeLogUrl;

        public void SetChangeLogUrl(string v) => changeLogUrl = v;

        public string GetDownloadUrl() => downloadUrl;

        public void SetDownloadUrl(string v) => downloadUrl = v;

        public ProductStatusView()
        {
            InitializeComponent();
            // InitializeComponent must come first because RefreshView writes to the named text
            // blocks and buttons it creates; this call draws the default property values.
            RefreshView();
        }

        /// <summary>
        /// Copies the properties into the text elements, then restyles the buttons. When the
        /// product is not installed, the version text is a fixed lookup string and
        /// ProductInstalledVersion is ignored.
        /// </summary>
        public void RefreshView()
        {
            Logger.Debug(StringLookup.GetString(1528232016), StringLookup.GetString(1528219110), 76, StringLookup.GetString(1528231944));
            this.ProductNameText.Text = ProductName;

            if (IsProductInstalled)
            {
                this.InstalledVersionText.Text = ProductInstalledVersion;
            }
            else
            {
                this.InstalledVersionText.Text = StringLookup.GetString(1528231961);
            }

            this.ChangeLogText.Text = ProductChangeLog;
            this.LogTitleText.Text = LogTitle;

            UpdateComponentButtons();
        }

        private static void OnPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((ProductStatusView)d).RefreshView();
        }

        /// <summary>
        /// Chooses one of four button layouts. When the product is not installed, HasAccess decides
        /// and HasUpdate is ignored; when it is installed, HasUpdate decides and HasAccess is
        /// ignored. So every combination of the three flags matches exactly one branch. Buttons
        /// enabled in each case: no access, none; access but not installed, OpenLink and
        /// SelectFile; installed without an update, only CheckAccess; installed with an update, all
        /// three. SelectFileButton gets the label its handler restores after a failure, except in
        /// the update case.
        /// </summary>
        private void UpdateComponentButtons()
        {
            if (IsProductInstalled == false && HasAccess == false)
            {
                StyleButton(OpenLinkButton, StringLookup.GetString(1528231981), StringLookup.GetString(1528231997), false);
                StyleButton(SelectFileButton, StringLookup.GetString(1528219298), StringLookup.GetString(1528231997), false);
                StyleButton(CheckAccessButton, StringLookup.GetString(1528219447), StringLookup.GetString(1528231997), false);
            }
            else if (IsProductInstalled == false && HasAccess == true)
            {
                StyleButton(OpenLinkButton, StringLookup.GetString(1528232143), StringLookup.GetString(1528232152), true);
                StyleButton(SelectFileButton, StringLookup.GetString(1528219298), StringLookup.GetString(1528232170), true);
                StyleButton(CheckAccessButton, StringLookup.GetString(1528219447), StringLookup.GetString(1528231997), false);
            }
            else if (IsProductInstalled == true && HasUpdate == false)
            {
                StyleButton(OpenLinkButton, StringLookup.GetString(1528232164), StringLookup.GetString(1528231997), false);
                StyleButton(SelectFileButton, StringLookup.GetString(1528219298), StringLookup.GetString(1528231997), false);
                StyleButton(CheckAccessButton, StringLookup.GetString(1528219447), StringLookup.GetString(1528232183), true);
            }
            else if (IsProductInstalled == true && HasUpdate == true)
            {
                StyleButton(OpenLinkButton, StringLookup.GetString(1528232164), StringLookup.GetString(1528232152), true);
                StyleButton(SelectFileButton, StringLookup.GetString(1528232065), StringLookup.GetString(1528232170), true);
                StyleButton(CheckAccessButton, StringLookup.GetString(1528219447), StringLookup.GetString(1528232183), true);
            }
        }

        /// <summary>
        /// backgroundHex is parsed by BrushConverter, which throws on text it cannot parse, and the
        /// result is cast to SolidColorBrush. The foreground is white whatever the background.
        /// </summary>
        private void StyleButton(Button button, string content, string backgroundHex, bool isEnabled)
        {
            button.Content = content;
            button.Background = (SolidColorBrush)new BrushConverter().ConvertFromString(backgroundHex);
            button.Foreground = Brushes.White;
            button.IsEnabled = isEnabled;
        }

        private async void OpenLinkButton_Click(object sender, RoutedEventArgs e)
        {
            // UseShellExecute makes the system open the URL with its registered handler, rather
            // than Process.Start trying to run the string as an executable.
            Process.Start(new ProcessStartInfo(GetDownloadUrl()) { UseShellExecute = true });
            Logger.Info(StringLookup.GetString(1528218943), StringLookup.GetString(1528219110), 142, StringLookup.GetString(1528219243));
        }

        private async void SelectFileButton_Click(object sender, RoutedEventArgs e)
        {
            // The button is relabelled and disabled before the dialog opens, so it cannot be
            // clicked again while selection and installation are in progress.
            SelectFileButton.Content = StringLookup.GetString(1528219249);
            SelectFileButton.IsEnabled = false;

            // FilterIndex is one-based, so 1 preselects the first entry in Filter, and only one
            // file can be chosen.
            OpenFileDialog dialog = new OpenFileDialog
            {
                Filter = StringLookup.GetString(1528219141),
                FilterIndex = 1,
                Multiselect = false
            };

            // ShowDialog returns a nullable bool, and GetValueOrDefault treats null like cancel,
            // so only an explicit confirmation proceeds.
            if (dialog.ShowDialog().GetValueOrDefault())
            {
                string fileName = dialog.FileName;
                Logger.Info(StringLookup.GetString(1528219339) + fileName, StringLookup.GetString(1528219110), 161, StringLookup.GetString(1528219357));

                if (await FileOperations.InstallUpdate(fileName, ProductName))
                {
                    Logger.Info(StringLookup.GetString(1528219387), StringLookup.GetString(1528219110), 169, StringLookup.GetString(1528219357));
                    // RefreshView resets every button from the current property values, which also
                    // replaces the busy label set above.
                    RefreshView();
                }
                else
                {
                    Logger.LogError(StringLookup.GetString(1528219269), StringLookup.GetString(1528219110), 174, StringLookup.GetString(1528219357));
                    // After a failed install, the button gets back its idle label and is
                    // re-enabled so the user can retry; the cancel branch below does the same.
                    SelectFileButton.Content = StringLookup.GetString(1528219298);
                    SelectFileButton.IsEnabled = true;
                }
            }
            else
            {
                Logger.Info(StringLookup.GetString(1528219324), StringLookup.GetString(1528219110), 181, StringLookup.GetString(1528219357));
                SelectFileButton.Content = StringLookup.GetString(1528219298);
                SelectFileButton.IsEnabled = true;
            }
        }

        private async void CheckAccessButton_Click(object sender, RoutedEventArgs e)
        {
            // Follows the same busy pattern as the file install: disable first, then refresh on
            // success, or restore the label and re-enable on failure.
            CheckAccessButton.Content = StringLookup.GetString(1528219460);
            CheckAccessButton.IsEnabled = false;

            if (await FileOperations.InstallModule(ProductName))
            {
                Logger.Info(StringLookup.GetString(1528219502), StringLookup.GetString(1528219110), 198, StringLookup.GetString(1528219406));
                RefreshView();
            }
            else
            {
                Logger.LogError(StringLookup.GetString(1528219412), StringLookup.GetString(1528219110), 203, StringLookup.GetString(1528219406));
                CheckAccessButton.Content = StringLookup.GetString(1528219447);
                CheckAccessButton.IsEnabled = true;
            }
        }
    }
}
