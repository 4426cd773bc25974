/*
 * Builds one scrolling column of editors, one per project setting, each tied to a getter and a
 * setter lambda on Project. AddText, AddCheck and AddChoice each register two things. The first is
 * a filler in _fillers that copies the project's value into the control. The second is a change
 * handler that writes the control back into the project and raises OnValueChanged. SetupProject
 * clears _project, runs every filler, sets the platform and language checks, and only then stores
 * the project, so filling never writes anything back. Checking a platform or a language also
 * raises OnPlatformsChanged or OnLanguagesChanged.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ServiceConfig.Model;

namespace ServiceConfig.View
{
    /// <summary>
    /// Edits the project's settings that no other editor covers: names, platforms, languages,
    /// the paths of the files the exports and code generators write, and each platform's ids.
    /// </summary>
    public class ConfigEditorView : UserControl
    {
        /// <summary>
        /// All three events share this signature and carry no data, so listeners have to reread the
        /// project they hold.
        /// </summary>
        public delegate void ValueChangedHandler();

        /// <summary>
        /// Raised after any edit has been written into the project, including platform and language
        /// checks.
        /// </summary>
        [Description("Value Changed"), Category("Data")]
        public event ValueChangedHandler OnValueChanged;

        /// <summary>
        /// Raised right after OnValueChanged whenever a supported platform is checked or unchecked.
        /// </summary>
        [Description("Platforms Changed"), Category("Data")]
        public event ValueChangedHandler OnPlatformsChanged;

        /// <summary>
        /// Raised right after OnValueChanged whenever a supported language is checked or unchecked.
        /// </summary>
        [Description("Languages Changed"), Category("Data")]
        public event ValueChangedHandler OnLanguagesChanged;

        /// <summary>
        /// Null while the controls are filled, so their change handlers write nothing back.
        /// </summary>
        private Project _project;
        /// <summary>
        /// Holds every editor. The order of the Add calls in the constructor is the order shown,
        /// top to bottom.
        /// </summary>
        private FlowLayoutPanel LayoutPanel;
        /// <summary>
        /// Kept so that SetupProject and Platforms_ItemCheck can turn an item index back into an
        /// ePlatform by casting.
        /// </summary>
        private CheckedListBox PlatformsBox;
        /// <summary>
        /// Kept so that SetupProject and Languages_ItemCheck can turn an item index back into a
        /// Language by casting.
        /// </summary>
        private CheckedListBox LanguagesBox;
        /// <summary>
        /// Holds one action per text, check or choice editor, each copying its value from a given
        /// project into its own control. The two checked lists are not here; SetupProject sets
        /// their checks separately.
        /// </summary>
        private List<Action<Project>> _fillers = new List<Action<Project>>();

        public ConfigEditorView()
        {
            LayoutPanel = new FlowLayoutPanel();
            LayoutPanel.Dock = DockStyle.Fill;
            LayoutPanel.AutoScroll = true;
            // Editors stack in the order they are added, and scroll bars appear when they do not
            // fit.
            LayoutPanel.FlowDirection = FlowDirection.TopDown;
            Controls.Add(LayoutPanel);

            AddHeader("Project");
            AddText("Title Name", p => p.TitleName, (p, v) => p.TitleName = v);
            AddText("Short Title", p => p.ShortTitle, (p, v) => p.ShortTitle = v);
            AddText("Branch", p => p.Branch, (p, v) => p.Branch = v);
            AddText("Display Name", p => p.DisplayName, (p, v) => p.DisplayName = v);
            AddText("Icon Path", p => p.IconPath, (p, v) => p.IconPath = v);
            AddText("Data Root", p => p.DataRoot, (p, v) => p.DataRoot = v);
            AddText("Build Root", p => p.BuildRoot, (p, v) => p.BuildRoot = v);
            AddCheck("Pre-Submission", p => p.PreSubmission, (p, v) => p.PreSubmission = v);
            AddCheck("Hash Ids", p => p.HashIds, (p, v) => p.HashIds = v);
            // The items are the ePlatform values themselves, so an item cast back with (ePlatform)
            // gives the platform to store or look up.
            PlatformsBox = AddList("Supported Platforms", Enum.GetValues(typeof(ePlatform)), Platforms_ItemCheck);
            // The items are the Language objects from Global.LanguageMap. SetupProject and
            // Languages_ItemCheck compare them with the project's SupportedLanguages.
            LanguagesBox = AddList("Supported Languages", Global.LanguageMap.ToArray(), Languages_ItemCheck);

            AddHeader("Goals and Code Generation");
            AddText("Single Player Goals Path", p => p.SinglePlayerGoalsPath, (p, v) => p.SinglePlayerGoalsPath = v);
            AddText("Multiplayer Goals Path", p => p.MultiplayerGoalsPath, (p, v) => p.MultiplayerGoalsPath = v);
            AddText("Achievements Config Path", p => p.AchievementsConfigPath, (p, v) => p.AchievementsConfigPath = v);
            AddText("Rich Presence Enums Script Path", p => p.RichPresenceEnumsScriptPath, (p, v) => p.RichPresenceEnumsScriptPath = v);
            AddText("Rich Presence Script Path", p => p.RichPresenceScriptPath, (p, v) => p.RichPresenceScriptPath = v);
            AddText("Rich Presence Text Path", p => p.RichPresenceTextPath, (p, v) => p.RichPresenceTextPath = v);
            AddText("Rich Presence Util Path", p => p.RichPresenceUtilPath, (p, v) => p.RichPresenceUtilPath = v);
            AddText("Rich Presence Src Enums Path", p => p.RichPresenceSrcEnumsPath, (p, v) => p.RichPresenceSrcEnumsPath = v);
            AddText("Rich Presence C# Path", p => p.RichPresenceCSharpPath, (p, v) => p.RichPresenceCSharpPath = v);
            AddText("Activity C# Path", p => p.ActivityCSharpPath, (p, v) => p.ActivityCSharpPath = v);
            AddText("Activity Util Path", p => p.ActivityUtilPath, (p, v) => p.ActivityUtilPath = v);
            AddText("C# Script Namespace", p => p.CSharpScriptNamespace, (p, v) => p.CSharpScriptNamespace = v);
            AddText("Declare Subchannel Define", p => p.RageDeclareSubchannelDefine, (p, v) => p.RageDeclareSubchannelDefine = v);
            AddText("Define Subchannel Define", p => p.RageDefineSubchannelDefine, (p, v) => p.RageDefineSubchannelDefine = v);
            AddText("Output Define", p => p.OutputDefine, (p, v) => p.OutputDefine = v);

            AddHeader("Xbox");
            AddText("Xbox One Title Id", p => p.XboxOneTitleId, (p, v) => p.XboxOneTitleId = v);
            AddText("Xbox One Service Configuration Id", p => p.XboxOneServiceConfigurationId, (p, v) => p.XboxOneServiceConfigurationId = v);
            AddText("Xbox One Strings Path", p => p.XboxOneStringsPath, (p, v) => p.XboxOneStringsPath = v);
            AddText("Xbox Series X Title Id", p => p.XboxSxTitleId, (p, v) => p.XboxSxTitleId = v);
            AddText("Xbox Series X Service Configuration Id", p => p.XboxSxServiceConfigurationId, (p, v) => p.XboxSxServiceConfigurationId = v);
            AddText("Xbox Series X Partner Center Folder", p => p.XboxSxPartnerCenterFolder, (p, v) => p.XboxSxPartnerCenterFolder = v);
            AddText("Xbox Series X Partner Center Source Zip", p => p.XboxSxPartnerCenterSourceZip, (p, v) => p.XboxSxPartnerCenterSourceZip = v);

            AddHeader("PlayStation 4");
            AddText("Trophy Set Icon Path", p => p.PS4TrophyIconPath, (p, v) => p.PS4TrophyIconPath = v);
            AddText("Pre-Submission Trophy Path", p => p.PS4PreSubTrophyPath, (p, v) => p.PS4PreSubTrophyPath = v);
            AddText("Trophy Path", p => p.PS4TrophyPath, (p, v) => p.PS4TrophyPath = v);
            AddText("Trophy Master Path", p => p.PS4TrophyMasterPath, (p, v) => p.PS4TrophyMasterPath = v);
            AddText("Communications Id", p => p.PS4CommunicationsId, (p, v) => p.PS4CommunicationsId = v);
            AddText("Service Label", p => p.PS4ServiceLabel, (p, v) => p.PS4ServiceLabel = v);
            AddText("Trophy Version", p => p.PS4TrophyVersion, (p, v) => p.PS4TrophyVersion = v);
            // The choices are boxed enum values, and the setter casts SelectedItem back to
            // eTrophyPolicy, so only these three values can be stored from here.
            AddChoice("Trophy Policy", new object[] { eTrophyPolicy.LargeScope, eTrophyPolicy.SmallScope, eTrophyPolicy.Freemium }, p => p.PS4TrophyPolicy, (p, v) => p.PS4TrophyPolicy = (eTrophyPolicy)v);
            // The choices are boxed ints 0 and 1. The getter's int is boxed for SelectedItem, and
            // the setter unboxes it with (int).
            AddChoice("Trophy Mode", new object[] { 0, 1 }, p => p.PS4TrophyMode, (p, v) => p.PS4TrophyMode = (int)v);
            AddText("Default Title Id", p => p.PS4DefaultTitleId, (p, v) => p.PS4DefaultTitleId = v);
            AddText("American Title Id", p => p.PS4AmericanTitleId, (p, v) => p.PS4AmericanTitleId = v);
            AddText("European Title Id", p => p.PS4EuropeanTitleId, (p, v) => p.PS4EuropeanTitleId = v);
            AddText("Japanese Title Id", p => p.PS4JapaneseTitleId, (p, v) => p.PS4JapaneseTitleId = v);

            AddHeader("PlayStation 5");
            // These lambdas go through p.PS5 each time they run, so they always edit whatever PS5
            // object the project holds at that moment.
            AddText("Service Label", p => p.PS5.ServiceLabel, (p, v) => p.PS5.ServiceLabel = v);
            AddText("Communication Id", p => p.PS5.CommunicationId, (p, v) => p.PS5.CommunicationId = v);
            AddText("Trophy Set Version", p => p.PS5.TrophySetVersion, (p, v) => p.PS5.TrophySetVersion = v);
            AddText("Trophy Set Image Path", p => p.PS5.TrophySetImagePath, (p, v) => p.PS5.TrophySetImagePath = v);
            AddCheck("Short Trophy Object Ids", p => p.PS5.TrophyShortObjectIds, (p, v) => p.PS5.TrophyShortObjectIds = v);
            AddCheck("Fill All Trophy Languages", p => p.PS5.TrophyFillAllLanguages, (p, v) => p.PS5.TrophyFillAllLanguages = v);

            AddHeader("Google Games, Steam and Epic");
            AddText("Google Games Gamer Stats Path", p => p.GGPGamerStatsPath, (p, v) => p.GGPGamerStatsPath = v);
            AddText("Steam Localization Path", p => p.SteamLocalizationPath, (p, v) => p.SteamLocalizationPath = v);
            AddCheck("Steam Map Localization By Id", p => p.SteamMapLocalizationById, (p, v) => p.SteamMapLocalizationById = v);
            AddText("Steam Locked Icon Path", p => p.SteamLockedIconPath, (p, v) => p.SteamLockedIconPath = v);
            AddText("Epic Zip", p => p.EpicZip, (p, v) => p.EpicZip = v);

            AddHeader("Hub");
            AddText("Hub Page Id", p => p.HubPageId, (p, v) => p.HubPageId = v);
            AddText("Hub QA Page Id", p => p.HubQaPageId, (p, v) => p.HubQaPageId = v);
            AddCheck("Hub Export Images", p => p.HubExportImages, (p, v) => p.HubExportImages = v);
        }

        public void SetupProject(Project project)
        {
            // _project is cleared first because the fillers and the SetItemChecked calls below
            // fire the change and ItemCheck handlers. With _project null, those handlers write
            // nothing back and raise no events.
            _project = null;
            if (project == null)
            {
                // With a null project the controls keep the previous project's values but stay
                // detached, because _project remains null.
                return;
            }
            // Each filler writes only into its own control. Text fillers show a null setting as an
            // empty box.
            foreach (Action<Project> fill in _fillers)
            {
                fill(project);
            }
            for (int i = 0; i < PlatformsBox.Items.Count; i++)
            {
                // SetItemChecked raises ItemCheck, and Platforms_ItemCheck returns early because
                // _project is still null here.
                PlatformsBox.SetItemChecked(i, project.SupportedPlatforms.Contains((ePlatform)PlatformsBox.Items[i]));
            }
            for (int i = 0; i < LanguagesBox.Items.Count; i++)
            {
                LanguagesBox.SetItemChecked(i, project.SupportedLanguages.Contains((Language)LanguagesBox.Items[i]));
            }
            // Edits reach the project only from this point on, until the next SetupProject call.
            _project = project;
        }

        /// <summary>
        /// Every editor's change handler goes through this one method to raise OnValueChanged.
        /// </summary>
        private void GeneralValueChanged()
        {
            OnValueChanged?.Invoke();
        }

        private void AddHeader(string text)
        {
            NamedHeader header = new NamedHeader();
            header.Header = text;
            // Every editor is 420 wide, so the column lines up.
            header.Width = 420;
            LayoutPanel.Controls.Add(header);
        }

        private void AddText(string header, Func<Project, string> get, Action<Project, string> set)
        {
            NamedTextBox box = new NamedTextBox();
            box.Header = header;
            box.TitleFont = new Font("Calibri", 9.75F, FontStyle.Bold);
            box.Size = new Size(420, 46);
            // The handler captures box and set, so each text box writes only its own setting.
            box.OnValueChanged += () =>
            {
                // This is false while SetupProject fills the controls and before any project has
                // been set, so those changes are ignored.
                if (_project != null)
                {
                    set(_project, box.Text);
                    GeneralValueChanged();
                }
            };
            // A null setting is shown as empty. Once the box is edited, the setter receives
            // box.Text, so the setting becomes a string rather than null.
            _fillers.Add(p => box.Text = get(p) ?? "");
            LayoutPanel.Controls.Add(box);
        }

        private void AddCheck(string text, Func<Project, bool> get, Action<Project, bool> set)
        {
            CheckBox box = new CheckBox();
            box.Text = text;
            box.Width = 420;
            box.CheckedChanged += (s, e) =>
            {
                if (_project != null)
                {
                    set(_project, box.Checked);
                    GeneralValueChanged();
                }
            };
            _fillers.Add(p => box.Checked = get(p));
            LayoutPanel.Controls.Add(box);
        }

        private void AddChoice(string header, object[] choices, Func<Project, object> get, Action<Project, object> set)
        {
            NamedDropdownBox box = new NamedDropdownBox();
            box.Header = header;
            box.Size = new Size(420, 46);
            foreach (object choice in choices)
            {
                box.Add(choice);
            }
            box.OnValueChanged += () =>
            {
                // A cleared selection is skipped, so the setter's unboxing cast never receives
                // null.
                if (_project != null && box.SelectedItem != null)
                {
                    set(_project, box.SelectedItem);
                    GeneralValueChanged();
                }
            };
            _fillers.Add(p => box.SelectedItem = get(p));
            LayoutPanel.Controls.Add(box);
        }

        /// <summary>
        /// Returns the box so the caller can keep it and set its checks in SetupProject, since
        /// checked lists are not filled through _fillers.
        /// </summary>
        private CheckedListBox AddList(string header, Array items, ItemCheckEventHandler itemCheck)
        {
            Panel panel = new Panel();
            panel.Size = new Size(420, 170);
            Label title = new Label();
            title.Text = header;
            title.Font = new Font("Calibri", 9.75F, FontStyle.Bold);
            title.Dock = DockStyle.Top;
            CheckedListBox box = new CheckedListBox();
            // A single click toggles an item's check, without needing a first click to select it.
            box.CheckOnClick = true;
            box.Dock = DockStyle.Fill;
            foreach (object item in items)
            {
                box.Items.Add(item);
            }
            box.ItemCheck += itemCheck;
            // The list is added before the title. Docking lays out the last added control first,
            // so the title takes the top and the list fills the rest of the panel.
            panel.Controls.Add(box);
            panel.Controls.Add(title);
            LayoutPanel.Controls.Add(panel);
            return box;
        }

        /// <summary>
        /// ItemCheck comes before the box changes, so the new state is read from the event.
        /// </summary>
        private void Platforms_ItemCheck(object sender, ItemCheckEventArgs e)
        {
            // While SetupProject is setting the checks, _project is null, so nothing is written
            // and no event is raised.
            if (_project == null)
            {
                return;
            }
            ePlatform platform = (ePlatform)PlatformsBox.Items[e.Index];
            // The platform is removed first and re-added only when its new state is Checked.
            // Checking therefore never adds a second copy, and unchecking leaves it out.
            _project.SupportedPlatforms.Remove(platform);
            if (e.NewValue == CheckState.Checked)
            {
                _project.SupportedPlatforms.Add(platform);
            }
            // OnValueChanged is raised before OnPlatformsChanged, so a listener to both sees the
            // general change first.
            GeneralValueChanged();
            OnPlatformsChanged?.Invoke();
        }

        /// <summary>
        /// Works the same way as Platforms_ItemCheck, but for Language items, and raises
        /// OnLanguagesChanged last.
        /// </summary>
        private void Languages_ItemCheck(object sender, ItemCheckEventArgs e)
        {
            if (_project == null)
            {
                return;
            }
            Language language = (Language)LanguagesBox.Items[e.Index];
            // The language is removed first and re-added only when checked, so checking twice
            // never leaves two entries.
            _project.SupportedLanguages.Remove(language);
            if (e.NewValue == CheckState.Checked)
            {
                _project.SupportedLanguages.Add(language);
            }
            GeneralValueChanged();
            OnLanguagesChanged?.Invoke();
        }
    }
}
