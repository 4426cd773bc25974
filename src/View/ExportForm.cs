/*
 * Offers the project's supported platforms as a checked list, each pre-checked if the user
 * settings already export it. It also shows the achievements, rich presence and hub options and
 * the hub login, all read from UserConfig. Export writes every choice back into that same
 * UserConfig object and closes with DialogResult.OK. Closing the form any other way changes
 * nothing.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using ServiceConfig.Model;

namespace ServiceConfig.View
{
    /// <summary>
    /// Chooses what an export writes: the platforms (of the project's), achievements, rich
    /// presence and the hub page with the hub login. The choices are kept in the user settings.
    /// </summary>
    public class ExportForm : Form
    {
        private UserConfig _userConfig;

        public ExportForm(Project project, UserConfig userConfig)
        {
            _userConfig = userConfig;
            InitializeComponent();
            // Only the project's platforms are listed, so a saved platform that the project no
            // longer supports is not shown.
            foreach (ePlatform platform in project.SupportedPlatforms)
            {
                PlatformsBox.Items.Add(platform, userConfig.ExportPlatforms.Contains(platform));
            }
            AchievementsBox.Checked = userConfig.ExportAchievements;
            PresenceBox.Checked = userConfig.ExportPresence;
            HubBox.Checked = userConfig.ExportHub;
            HubUsernameBox.Text = userConfig.HubUsername;
            HubPasswordBox.Text = userConfig.HubPassword;
        }

        private void ExportBtn_Click(object sender, EventArgs e)
        {
            // The list is cleared and rebuilt from the checked items alone, so a saved platform
            // that was not listed is dropped on export.
            _userConfig.ExportPlatforms.Clear();
            foreach (ePlatform platform in PlatformsBox.CheckedItems)
            {
                _userConfig.ExportPlatforms.Add(platform);
            }
            _userConfig.ExportAchievements = AchievementsBox.Checked;
            _userConfig.ExportPresence = PresenceBox.Checked;
            _userConfig.ExportHub = HubBox.Checked;
            _userConfig.HubUsername = HubUsernameBox.Text;
            _userConfig.HubPassword = HubPasswordBox.Text;
            // A caller that shows this as a dialog can tell Export apart from a plain close by
            // this result.
            DialogResult = DialogResult.OK;
            Close();
        }

        private void InitializeComponent()
        {
            Font titleFont = new Font("Calibri", 9.75F, FontStyle.Bold);
            Label platformsLabel = new Label();
            platformsLabel.Text = "Platforms";
            platformsLabel.Font = titleFont;
            platformsLabel.Location = new Point(11, 11);
            PlatformsBox = new CheckedListBox();
            PlatformsBox.CheckOnClick = true;
            PlatformsBox.Location = new Point(11, 31);
            PlatformsBox.Size = new Size(323, 150);
            AchievementsBox = new CheckBox();
            AchievementsBox.Text = "Achievements";
            AchievementsBox.Location = new Point(11, 189);
            PresenceBox = new CheckBox();
            PresenceBox.Text = "Rich Presence";
            PresenceBox.Location = new Point(120, 189);
            HubBox = new CheckBox();
            HubBox.Text = "Hub Page";
            HubBox.Location = new Point(230, 189);
            HubUsernameBox = new NamedTextBox();
            HubUsernameBox.Header = "Hub User Name";
            HubUsernameBox.TitleFont = titleFont;
            HubUsernameBox.Location = new Point(11, 219);
            HubUsernameBox.Size = new Size(323, 48);
            HubPasswordBox = new NamedTextBox();
            HubPasswordBox.Header = "Hub Password";
            HubPasswordBox.TitleFont = titleFont;
            HubPasswordBox.IsPassword = true;
            HubPasswordBox.Location = new Point(11, 271);
            HubPasswordBox.Size = new Size(323, 48);
            ExportBtn = new ConfigButton();
            ExportBtn.FlatStyle = FlatStyle.Flat;
            ExportBtn.Location = new Point(234, 327);
            ExportBtn.Size = new Size(100, 32);
            ExportBtn.Text = "Export";
            ExportBtn.Click += ExportBtn_Click;
            ClientSize = new Size(346, 370);
            Controls.Add(platformsLabel);
            Controls.Add(PlatformsBox);
            Controls.Add(AchievementsBox);
            Controls.Add(PresenceBox);
            Controls.Add(HubBox);
            Controls.Add(HubUsernameBox);
            Controls.Add(HubPasswordBox);
            Controls.Add(ExportBtn);
            FormBorderStyle = FormBorderStyle.FixedToolWindow;
            StartPosition = FormStartPosition.CenterParent;
            Text = "Export";
        }

        private CheckedListBox PlatformsBox;
        private CheckBox AchievementsBox;
        private CheckBox PresenceBox;
        private CheckBox HubBox;
        private NamedTextBox HubUsernameBox;
        private NamedTextBox HubPasswordBox;
        private ConfigButton ExportBtn;
    }
}
