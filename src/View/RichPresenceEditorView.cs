/*
 * Edits a project's rich presence strings, named sets and set members in three grids and previews
 * how a selected string formats. SetupProject loads the project's sets and strings into
 * PresenceRow rows whose Data is the model object itself, and GetRichPresenceSets and
 * GetRichPresenceStrings read those objects back in grid order. Add and edit actions open one of
 * three modeless forms, whose callbacks check for duplicate names, update rows and model objects,
 * then raise OnValueChanged. Selecting a row in any grid rebuilds the preview through OnPliClick,
 * while _ignoreSelectionChange keeps the member grid's refill from triggering it repeatedly.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;

using ServiceConfig.Model;

namespace ServiceConfig.View
{
    public partial class RichPresenceEditorView : UserControl
    {
        /// <summary>
        /// Assigned by SetupProject and read by the add callbacks, the member form, the preview and
        /// the longest-string check, so those paths need SetupProject to have run first.
        /// </summary>
        private Project _project = null;
        
        /// <summary>
        /// Each add or edit path calls BringActiveFormToFront first and creates a form only when
        /// all three fields are null; FormClosed clears all three, so normally at most one editor
        /// form exists.
        /// </summary>
        private NewRichPresenceForm _newRichPresenceForm = null;
        private NewSetForm _newSetform = null;
        private NewSetMemberForm _newSetMemberForm = null;

        /// <summary>
        /// Name of the set whose members the member grid currently shows; it stays "" until a set
        /// is selected, and OnPliClick files the chosen member under it.
        /// </summary>
        private string _activeSetName = "";
        /// <summary>
        /// Set name to the text of the member last selected in that set, in the display language or
        /// the English fallback; the preview substitutes these values into the format string.
        /// </summary>
        private Dictionary<string, string> _lastSelectedSetMember = new Dictionary<string, string>();
        /// <summary>
        /// True only while SetsGrid_SelectionChanged clears and refills the member grid; the
        /// selection handlers of the other grids skip OnPliClick during that time, and the preview
        /// is rebuilt once at the end.
        /// </summary>
        private bool _ignoreSelectionChange = false;

        public RichPresenceEditorView()
        {
            // The designer controls must exist before the member panel is hidden and the grids are
            // set up.
            this.InitializeComponent();

            HideSetMembers();
            // The string grid is still empty here, so the preview starts with the "Add a Rich
            // Presence String" prompt.
            AddNoStringsMessage();

            // All three grids get the same table layout before any row is added to them.
            PresenceRow.SetupTable(SetsGrid);
            PresenceRow.SetupTable(RichPresenceGrid);
            PresenceRow.SetupTable(SetMembersGrid);

            // select the first language
            foreach (var lang in Global.LanguageMap)
            {
                LanguageSelector.Items.Add(lang);
            }

            // Every global language was just added, so the first map entry is normally found;
            // index 0 is the fallback.
            if (LanguageSelector.Items.Contains(Global.LanguageMap[0]))
            {
                LanguageSelector.SelectedItem = Global.LanguageMap[0];
            }
            else
            {
                LanguageSelector.SelectedIndex = 0;
            }
        }

        [Description("Value Changed")]
        [Category("Data")]
        public event ValueChangedHandler OnValueChanged;
        /// <summary>
        /// The event carries no data; the current lists are available from GetRichPresenceSets and
        /// GetRichPresenceStrings.
        /// </summary>
        public delegate void ValueChangedHandler();

        /// <summary>
        /// Returns a new list, but it holds the same set objects the rows reference, so changes to
        /// those objects are shared with the grid.
        /// </summary>
        public List<RichPresenceSet> GetRichPresenceSets()
        {
            var sets = new List<RichPresenceSet>();

            foreach (var row in SetsGrid.Rows)
            {
                var set = (row as PresenceRow).Data as RichPresenceSet;
                sets.Add(set);
            }
            return sets;
        }

        /// <summary>
        /// Builds the list from the string grid rows in display order, taking each row's Data as a
        /// RichPresenceString.
        /// </summary>
        public List<RichPresenceString> GetRichPresenceStrings()
        {
            var strings = new List<RichPresenceString>();

            foreach (var row in RichPresenceGrid.Rows)
            {
                var setting = (row as PresenceRow).Data as RichPresenceString;
                strings.Add(setting);
            }

            return strings;
        }

        /// <summary>
        /// Replaces everything shown with the given project; the member panel is hidden because no
        /// set is selected after a reload.
        /// </summary>
        public void SetupProject(Project project)
        {
            _project = project;

            // The grids are cleared first so that loading a second project does not append to the
            // rows of the first.
            RichPresenceGrid.Rows.Clear();
            SetsGrid.Rows.Clear();
            SetMembersGrid.Rows.Clear();
            HideSetMembers();

            // Each row's Data is the project's own object, so edits that mutate these objects
            // through a row mutate the project's lists as well.
            foreach (RichPresenceSet set in project.RichPresenceSets)
            {
                AddRichPresenceSet(set);
            }

            foreach (RichPresenceString str in project.RichPresenceStrings)
            {
                AddRichPresenceString(str);
            }

            LanguageSelector.Items.Clear();
            foreach (Language lang in project.SupportedLanguages)
            {
                LanguageSelector.Items.Add(lang);
            }

            // With no supported languages the selector has no selection, and OnPliClick then
            // prints no formatted text for a selected string.
            if (LanguageSelector.Items.Count > 0)
            {
                if (LanguageSelector.Items.Contains(Global.LanguageMap[0]))
                {
                    LanguageSelector.SelectedItem = Global.LanguageMap[0];
                }
                else
                {
                    LanguageSelector.SelectedIndex = 0;
                }
            }

            // Cleared before the prompt is appended, so the prompt replaces the previous project's
            // preview instead of following it.
            PreviewPanel.Text = "";
            AddNoStringsMessage();
        }

        /// <summary>
        /// Appends one prompt line, worded by whether any string rows exist; callers that want the
        /// prompt alone clear PreviewPanel first.
        /// </summary>
        private void AddNoStringsMessage()
        {
            var label = new Label();
            label.Font = new System.Drawing.Font(label.Font.FontFamily, 11, System.Drawing.FontStyle.Regular);
            label.Width = 500;
            if (RichPresenceGrid.Rows.Count > 0)
            {
                PreviewPanel.AppendText("Select a Rich Presence String to view the formatted results\r\n");
            }
            else
            {
                PreviewPanel.AppendText("Add a Rich Presence String to view the formatted results\r\n");
            }
        }

        /// <summary>
        /// Adds a grid row only; the project's string list is not changed by this method. Used both
        /// on load and after the add form reports a new string.
        /// </summary>
        private void AddRichPresenceString(RichPresenceString str)
        {
            var pli = new PresenceRow();
            pli.Init(RichPresenceGrid);   
            pli.Data = str;
            RichPresenceGrid.Rows.Add(pli);
        }

        /// <summary>
        /// Adds a row bound to the set object; the project's set list is not changed by this
        /// method.
        /// </summary>
        private void AddRichPresenceSet(RichPresenceSet set)
        {
            var pli = new PresenceRow();
            pli.Init(SetsGrid);   
            pli.Data = set;
            SetsGrid.Rows.Add(pli);
        }

        /// <summary>
        /// The row holds the member object that is also stored in the set's Members, so
        /// OnSetMemberRemoved and OnMemberEdited find it by reference.
        /// </summary>
        private void AddSetMember(RichPresenceSet set, GameConfigString str)
        {
            PresenceRow pli = new PresenceRow();
            pli.Init(SetMembersGrid);
            pli.Data = str;
            SetMembersGrid.Rows.Add(pli);
        }

        /// <summary>
        /// Shows and enables the member panel titled "&lt;SetName&gt; Members"; rows are filled
        /// separately by SetsGrid_SelectionChanged.
        /// </summary>
        private void ShowSetMembers(PresenceRow pliSet)
        {
            var name = (pliSet.Data as RichPresenceSet).SetName;
            
            SetMembers.Enabled = true;
            SetMembers.Visible = true;
            SetMembersHeader.Header = name + " Members";
        }

        /// <summary>
        /// Hidden and disabled together, so the add member button and the member grid can't be used
        /// while no set is selected.
        /// </summary>
        private void HideSetMembers()
        {
            SetMembers.Enabled = false;
            SetMembers.Visible = false;
        }

        /// <summary>
        /// All three are cleared whichever form closed, which lets the next add or edit open a new
        /// form.
        /// </summary>
        private void ResetForms()
        {
            _newSetMemberForm = null;
            _newRichPresenceForm = null;
            _newSetform = null;
        }

        /// <summary>
        /// True when the parent form is the active form or any editor form is open; the MouseEnter
        /// handlers move focus to a grid only when this is false.
        /// </summary>
        private bool IsFormActive()
        {
            return (Form.ActiveForm == ParentForm)
                    || _newSetMemberForm != null
                    || _newRichPresenceForm != null
                    || _newSetform != null;
        }

        /// <summary>
        /// Checks the member, string and set forms in that order and raises the first open one;
        /// callers read true as busy and skip their own action.
        /// </summary>
        private bool BringActiveFormToFront()
        {
            if (_newSetMemberForm != null)
            {
                _newSetMemberForm.BringToFront();
                return true;
            }
            if (_newRichPresenceForm != null)
            {
                _newRichPresenceForm.BringToFront();
                return true;
            }
            if (_newSetform != null)
            {
                _newSetform.BringToFront();
                return true;
            }
            return false;            
        }

        private void AddRichPresenceBtn_MouseMove(object sender, MouseEventArgs e)
        {
            Cursor.Current = Cursors.Hand;
        }

        private void AddSetBtn_MouseMove(object sender, MouseEventArgs e)
        {
            Cursor.Current = Cursors.Hand;
        }

        private void AddMemberBtn_MouseMove(object sender, MouseEventArgs e)
        {
            Cursor.Current = Cursors.Hand;
        }

        /// <summary>
        /// A new string form opens only when no editor form is open; its OnStringAdded callback
        /// checks for duplicates and adds the row.
        /// </summary>
        private void AddRichPresenceBtn_Click(object sender, EventArgs e)
        {
            if (!BringActiveFormToFront())
            {
                _newRichPresenceForm = new NewRichPresenceForm(_project);
                _newRichPresenceForm.OnStringAdded += OnStringAdded;
                _newRichPresenceForm.FormClosed += FormClosed;
                _newRichPresenceForm.Show();
            }
        }

        /// <summary>
        /// Same pattern as the string form; OnSetAdded receives the new set and rejects a name
        /// already in the project.
        /// </summary>
        private void AddSetBtn_Click(object sender, EventArgs e)
        {
            if (!BringActiveFormToFront())
            {
                _newSetform = new NewSetForm();
                _newSetform.OnSetAdded += OnSetAdded;
                _newSetform.FormClosed += FormClosed;
                _newSetform.Show();
            }
        }

        /// <summary>
        /// The member form is given the selected set and the project's languages, and OnMemberAdded
        /// receives that set back as the parent.
        /// </summary>
        private void AddMemberBtn_Click(object sender, EventArgs e)
        {
            // find the selected set
            RichPresenceSet _activeSet = null;
            foreach (var row in SetsGrid.Rows)
            {
                var pli = (PresenceRow)row;
                if (pli.Selected)
                {
                    _activeSet = pli.Data as RichPresenceSet;
                    break;
                }
            }

            // Without a selected set the member panel is hidden anyway, so nothing happens.
            if (_activeSet == null)
            {
                // no sets selected
                return;
            }

            if (!BringActiveFormToFront())
            {
                _newSetMemberForm = new NewSetMemberForm(_activeSet, _project.SupportedLanguages);
                _newSetMemberForm.OnMemberAdded += OnMemberAdded;
                _newSetMemberForm.FormClosed += FormClosed;
                _newSetMemberForm.Show();
            }
        }

        /// <summary>
        /// The row is matched by reference to the old object, so only the row that held it changes;
        /// the ID cell is rewritten so a renamed string shows its new name.
        /// </summary>
        private void OnStringEdited(RichPresenceString oldString, RichPresenceString newString)
        {
            // update the data pointer of the PresenceLabelItem
            foreach (var row in RichPresenceGrid.Rows)
            {
                var presence = (PresenceRow)row;
                if (presence.Data is RichPresenceString && (presence.Data as RichPresenceString) == oldString)
                {
                    presence.Data = newString;
                    presence.Cells[SelectionDataGridView.ID_IDX].Value = newString.StringName;
                    break;
                }
            }

            GeneralOnValueChanged();
        }

        /// <summary>
        /// Names are compared with string ==, so the match is exact and case-sensitive: "Menu" and
        /// "menu" can both exist.
        /// </summary>
        private void OnStringAdded(RichPresenceString newStr)
        {
            // ensure this string doesn't exist
            foreach (var row in RichPresenceGrid.Rows)
            {
                var presence = (PresenceRow)row;
                if (presence.Data is RichPresenceString)
                {
                    RichPresenceString dataStr = presence.Data as RichPresenceString;
                    if (newStr.StringName == dataStr.StringName)
                    {
                        MessageBox.Show(string.Format("Failed to add rich presence string {0} (already exists)", dataStr.StringName), "Error");
                        return;
                    }
                }
            }

            // Each supported language whose text is null or empty gets an explicit "" entry before
            // the row is added.
            foreach (var lang in _project.SupportedLanguages)
            {
                if(string.IsNullOrEmpty(newStr.PresenceString[lang.Code]))
                {
                    newStr.PresenceString[lang.Code] = "";
                }
            }

            AddRichPresenceString(newStr);
            GeneralOnValueChanged();
        }

        /// <summary>
        /// Steps run in order: reject a rename onto another set's name, rewrite tokens that name
        /// the old set, then swap the row's Data. The duplicate check only applies when the name
        /// changes, so the set's own row never blocks an edit that keeps its name.
        /// </summary>
        private void OnSetEdited(RichPresenceSet oldSet, RichPresenceSet newSet)
        {
            // ensure this set doesn't exist
            foreach (var owner in SetsGrid.Rows)
            {
                var ownerPresence = (PresenceRow)owner;

                if (oldSet.SetName != newSet.SetName
                        && ownerPresence.Data is RichPresenceSet 
                        && (ownerPresence.Data as RichPresenceSet).SetName == newSet.SetName)
                {
                    MessageBox.Show(string.Format("Failed to edit rich presence set {0} (already exists)", newSet.SetName), "Error");
                    return;
                }
            }

            // change any references to this set
            foreach (var owner in RichPresenceGrid.Rows)
            {
                var ownerPresence = (PresenceRow)owner;

                if (ownerPresence.Data is RichPresenceString)
                {
                    var renStr = (RichPresenceString)ownerPresence.Data;
                    // Example: Tokens ["Zone", "Mode"] with "Mode" renamed to "Difficulty" gives
                    // idx 1, and removing then inserting at 1 yields ["Zone", "Difficulty"]; the
                    // position is kept because "{1}" in the format string refers to the token at
                    // index 1.
                    var idx = renStr.Tokens.IndexOf(oldSet.SetName);
                    if (idx >= 0)
                    {
                        // found it
                        renStr.Tokens.Remove(oldSet.SetName);
                        renStr.Tokens.Insert(idx, newSet.SetName);
                    }
                }
            }

            // update the data pointer of the set item; its members stay the objects that the
            // member rows hold
            newSet.Members = oldSet.Members;
            foreach (var row in SetsGrid.Rows)
            {
                var presence = (PresenceRow)row;
                if (presence.Data is RichPresenceSet && (presence.Data as RichPresenceSet) == oldSet)
                {
                    presence.Data = newSet;
                    break;
                }
            }

            // Retitles the member panel with the set's new name.
            SetMembersHeader.Header = newSet.SetName + " Members";

            GeneralOnValueChanged();
        }

        /// <summary>
        /// Duplicate names are checked against the project's set list, then the set is shown as a
        /// new row.
        /// </summary>
        private void OnSetAdded(RichPresenceSet newSet)
        {
            // ensure this set doesn't exist
            foreach (var set in _project.RichPresenceSets)
            {
                if (set.SetName == newSet.SetName)
                {
                    MessageBox.Show(string.Format("Failed to add set {0} (already exists)", set.SetName), "Error");
                    return;
                }
            }

            AddRichPresenceSet(newSet);
            GeneralOnValueChanged();
        }

        /// <summary>
        /// Member keys must be unique across every set, not just the parent: a key "easy" already
        /// in set "Difficulty" blocks adding "easy" to set "Mode". After the check, empty
        /// localisations become "" and the member joins the parent's Members and the member grid.
        /// </summary>
        private void OnMemberAdded(RichPresenceSet parent, GameConfigString member)
        {
            // ensure this member doesn't exist
            foreach (var set in _project.RichPresenceSets)
            {
                foreach (var locMember in set.Members)
                {
                    if (locMember.Key == member.Key)
                    {
                        MessageBox.Show(string.Format("Failed to add member {0} (already exists in {1})", member.Key, set.SetName), "Error");
                        return;
                    }
                }
            }

            foreach (var lang in _project.SupportedLanguages)
            {
                if (string.IsNullOrEmpty(member[lang.Code]))
                {
                    member[lang.Code] = "";
                }
            }

            parent.Members.Add(member);
            AddSetMember(parent, member);
            GeneralOnValueChanged();
        }

        /// <summary>
        /// The cross-set key check only runs when the key changes, so saving a member with its own
        /// key is not rejected as a duplicate of itself.
        /// </summary>
        private void OnMemberEdited(RichPresenceSet parent, GameConfigString oldMember, GameConfigString member)
        {
            if (oldMember.Key != member.Key)
            {
                // ensure this member doesn't exist
                foreach (var set in _project.RichPresenceSets)
                {
                    foreach (var locMember in set.Members)
                    {
                        if (locMember.Key == member.Key)
                        {
                            MessageBox.Show(string.Format("Failed to edit member {0} (already exists in {1})", member.Key, set.SetName), "Error");
                            return;
                        }
                    }
                }
            }

            // update the member
            foreach (var locMember in parent.Members)
            {
                // Matched by reference, and the new key and localisations are copied onto the
                // existing object instead of replacing it, so every holder of that object sees the
                // change.
                if (locMember == oldMember)
                {
                    locMember.Key = member.Key;
                    locMember.Localizations = member.Localizations;
                    break;
                }
            }

            // show the member item again; it keeps the set's object, so a removal finds it
            foreach (var row in SetMembersGrid.Rows)
            {
                var presence = (PresenceRow)row;
                if (presence.Data is GameConfigString && (presence.Data as GameConfigString) == oldMember)
                {
                    presence.Data = oldMember;
                    break;
                }
            }

            GeneralOnValueChanged();
        }

        /// <summary>
        /// Rebuilds the whole preview. It first records the selected member's text under
        /// _activeSetName, then for the selected string lists its sets, prints the text directly
        /// when it has no tokens, or else prints a Result line using the remembered member values
        /// and an All Variations block.
        /// </summary>
        private void OnPliClick()
        {
            string selectedMemberStr ="";
            foreach (var row in SetMembersGrid.Rows)
            {
                var presence = (PresenceRow)row;
                if (presence.Selected)
                {
                    var member = presence.Data as GameConfigString;
                    // With no language selected the code passed is null; in every case an empty
                    // result falls back to the Global.ENGLISH text.
                    selectedMemberStr = member[((Language)LanguageSelector.SelectedItem)?.Code];
                    if (string.IsNullOrEmpty(selectedMemberStr))
                    {
                        selectedMemberStr = member[Global.ENGLISH];
                    }
                    
                    // Nothing is remembered before any set has been selected.
                    if(!string.IsNullOrEmpty(_activeSetName))
                    {
                        _lastSelectedSetMember[_activeSetName] = selectedMemberStr;
                    }
                }
            }
            
            // Bold font used for the Sets, Result and All Variations headings.
            var sectionFont = new System.Drawing.Font(PreviewPanel.Font.FontFamily, 11, System.Drawing.FontStyle.Bold);
            PreviewPanel.Text = "";
            bool isEmpty = true;
            foreach (var row in RichPresenceGrid.Rows)
            {
                var pli = (PresenceRow)row;
                if (pli.Selected)
                {
                    isEmpty = false;
                    var str = pli.Data as RichPresenceString;
                    if (LanguageSelector.SelectedItem != null)
                    {
                        // Falls back to the English text when the selected language has none.
                        String formatted = str.PresenceString[((Language)LanguageSelector.SelectedItem).Code];
                        if (string.IsNullOrEmpty(formatted))
                        {
                            formatted = str.PresenceString[Global.ENGLISH];
                        }

                        if (str.Tokens.Count > 0)
                        {
                            PreviewPanel.AppendTextWithFont("Sets:\r\n", sectionFont, System.Drawing.Color.DarkOrange);
                        }
                        for (int i = 0; i < str.Tokens.Count; i++)
                        {
                            string set = str.Tokens[i];
                            // Doubled braces are literal, so for i = 0 this gives "{0}", the
                            // placeholder for the first token.
                            string locToken = string.Format("{{{0}}}", i);

                            // test this set
                            foreach (var tst in _project.RichPresenceSets)
                            {
                                if (tst.SetName == set)
                                {
                                    // add the set name to our list
                                    string setVar = "[" + tst.SetName + "]";
                                    // Example: "Playing {0} on {1}" with tokens ["Zone", "Mode"]
                                    // becomes "Playing [Zone] on [Mode]"; a token naming a set
                                    // that no longer exists matches no set here, so its "{i}"
                                    // stays in the text.
                                    formatted = formatted.Replace(locToken, setVar);

                                    // add the selected value to the preview
                                    var name = "Not Selected";
                                    if(_lastSelectedSetMember.ContainsKey(tst.SetName))
                                    {
                                        name = _lastSelectedSetMember[tst.SetName];
                                    }
                                    PreviewPanel.AppendText(tst.SetName + ": " + name + "\r\n");
                                }
                            }
                        }

                        if (str.Tokens.Count == 0)
                        {
                            PreviewPanel.AppendText(formatted + "\r\n");
                        }
                        else
                        {
                            PreviewPanel.AppendText("\r\n");

                            // replace any variables in the formatted string
                            int numVars = 0;
                            string varStr = formatted;
                            // Applies every remembered set value, not only this string's sets, and
                            // a placeholder without one stays bracketed: with Zone = "Forest"
                            // remembered and Mode not, "Playing [Zone] on [Mode]" becomes "Playing
                            // Forest on [Mode]".
                            foreach (var pair in _lastSelectedSetMember)
                            {
                                var varName = "[" + pair.Key + "]";
                                if (varStr.Contains(varName))
                                {
                                    numVars++;
                                }

                                varStr = varStr.Replace(varName, pair.Value);
                            }

                            PreviewPanel.AppendTextWithFont("Result:\r\n", sectionFont, System.Drawing.Color.DarkOrange);
                            PreviewPanel.AppendText(varStr + "\r\n");

                            PreviewPanel.AppendText("\r\n");
                            PreviewPanel.AppendTextWithFont("All Variations:\r\n", sectionFont, System.Drawing.Color.DarkOrange);
                            // Each line replaces one set's placeholder and leaves the others
                            // bracketed, so two token sets with 3 and 2 members print 5 lines, not
                            // 6 combinations.
                            for (int i = 0; i < str.Tokens.Count; i++)
                            {
                                string setName = str.Tokens[i];

                                // test this set
                                foreach (var tst in _project.RichPresenceSets)
                                {
                                    if (tst.SetName == setName)
                                    {
                                        // add the member locs
                                        foreach (var member in tst.Members)
                                        {
                                            string setVar = "[" + tst.SetName + "]";
                                            // SelectedItem can't be null here because of the check
                                            // before formatting began.
                                            string varVal = member[((Language)LanguageSelector.SelectedItem).Code];

                                            if (string.IsNullOrEmpty(varVal))
                                            {
                                                varVal = member[Global.ENGLISH];
                                            }

                                            string fmtStr = formatted.Replace(setVar, varVal);
                                            PreviewPanel.AppendText(fmtStr + "\r\n");
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // True only when no string row is selected; the prompt then follows the cleared text.
            if (isEmpty)
            {
                AddNoStringsMessage();
            }
        }

        /// <summary>
        /// Chooses the editor by the type of the row's Data and does nothing while another editor
        /// form is open.
        /// </summary>
        private void OnPliEdit(PresenceRow pliSender)
        {
            if (BringActiveFormToFront())
            {
                return;
            }

            if (pliSender.Data is RichPresenceString)
            {
                // rich pres string edit
                RichPresenceString str = pliSender.Data as RichPresenceString;
                _newRichPresenceForm = new NewRichPresenceForm(_project);
                _newRichPresenceForm.OnStringEdit += OnStringEdited;
                _newRichPresenceForm.FormClosed += FormClosed;
                _newRichPresenceForm.EditMode(str);
                _newRichPresenceForm.Show();
            }
            else if (pliSender.Data is RichPresenceSet)
            {
                // rich pres set edit
                RichPresenceSet set = pliSender.Data as RichPresenceSet;
                _newSetform = new NewSetForm();
                _newSetform.OnSetEdit += OnSetEdited;
                _newSetform.FormClosed += FormClosed;
                _newSetform.EditMode(set);
                _newSetform.Show();
            }
            else if (pliSender.Data is GameConfigString)
            {
                GameConfigString member = pliSender.Data as GameConfigString;

                // rich pres set member edit, find the selected set
                RichPresenceSet _activeSet = null;
                foreach (var row in SetsGrid.Rows)
                {
                    var pli = (PresenceRow)row;
                    if (pli.Selected)
                    {
                        _activeSet = pli.Data as RichPresenceSet;
                        break;
                    }
                }

                // The set passed to the form is the selected set row, or null when no set row is
                // selected.
                _newSetMemberForm = new NewSetMemberForm(_activeSet, _project.SupportedLanguages);
                _newSetMemberForm.OnMemberEdit += OnMemberEdited;
                _newSetMemberForm.FormClosed += FormClosed;
                _newSetMemberForm.EditMode(member);
                _newSetMemberForm.Show();
            }
        }

        /// <summary>
        /// Removes the set from the project's list, removes its name from the tokens of each
        /// project string, then removes the row.
        /// </summary>
        private void OnSetRemoved(PresenceRow sender)
        {
            // Nothing is removed while an editor form is open.
            if (BringActiveFormToFront())
            {
                return;
            }

            RichPresenceSet set = sender.Data as RichPresenceSet;

            // Only the selected set's members are shown, so the member grid is cleared only when
            // that row is the one being removed.
            if (sender.Selected)
            {
                SetMembersGrid.Rows.Clear();
                HideSetMembers();
            }

            // remove the set
            _project.RichPresenceSets.Remove(set);

            // remove any usages of this set
            foreach (RichPresenceString str in _project.RichPresenceStrings)
            {
                str.Tokens.Remove(set.SetName);
            }

            OnPliRemove(sender);
        }

        /// <summary>
        /// The member object is removed by reference from the Members of every set row, then its
        /// row is removed.
        /// </summary>
        private void OnSetMemberRemoved(PresenceRow sender)
        {
            if (BringActiveFormToFront())
            {
                return;
            }

            GameConfigString member = sender.Data as GameConfigString;

            // remove the member from the set
            foreach (var row in SetsGrid.Rows)
            {
                RichPresenceSet set = ((PresenceRow)row).Data as RichPresenceSet;
                set.Members.Remove(member);
            }

            OnPliRemove(sender);
        }

        /// <summary>
        /// Removes the row from whichever grid owns it and raises OnValueChanged; string rows come
        /// here directly from RichPresenceGrid_OnRemove.
        /// </summary>
        private void OnPliRemove(PresenceRow sender)
        {
            if (!BringActiveFormToFront())
            {
                sender.DataGridView.Rows.Remove(sender);
                GeneralOnValueChanged();
            }
        }

        /// <summary>
        /// One handler for all three forms' FormClosed events.
        /// </summary>
        private void FormClosed(object sender, FormClosedEventArgs e)
        {
            ResetForms();
        }

        /// <summary>
        /// Raised only when there is at least one subscriber.
        /// </summary>
        private void GeneralOnValueChanged()
        {
            if (OnValueChanged != null)
            {
                OnValueChanged();
            }
        }

        /// <summary>
        /// Gives the grid keyboard focus when the pointer enters, but only when IsFormActive
        /// returns false.
        /// </summary>
        private void RichPresencePanel_MouseEnter(object sender, EventArgs e)
        {
            if (!IsFormActive())
            {
                RichPresenceGrid.Focus();
            }
        }

        private void SetsPanel_MouseEnter(object sender, EventArgs e)
        {
            if (!IsFormActive())
            {
                SetsGrid.Focus();
            }
        }

        private void SetMembersPanel_MouseEnter(object sender, EventArgs e)
        {
            if (!IsFormActive())
            {
                SetMembersGrid.Focus();
            }
        }

        /// <summary>
        /// For one language code, finds the string that grows longest when each "{i}" is replaced
        /// by the longest member text of the i-th token's set. Example: "Playing {0}" with Zone
        /// members "Cave" and "Forest Temple" gives "Playing Forest Temple", 21 characters. Ties
        /// keep the earlier string because the comparison is strict.
        /// </summary>
        private void CheckLongStringForLang(string lang, out string result_str, out string result_sets)
        {
            result_str = string.Empty;
            result_sets = string.Empty;
            foreach (var str in _project.RichPresenceStrings)
            {
                string strLoc = str.PresenceString[lang];
                string usages = "";
                for (int i = 0; i < str.Tokens.Count; i++)
                {
                    string set = str.Tokens[i];
                    string locToken = string.Format("{{{0}}}", i);

                    // test this set
                    foreach (var tst in _project.RichPresenceSets)
                    {
                        if (tst.SetName == set)
                        {
                            // add the longest member
                            string longest = string.Empty;
                            string longestKey = string.Empty;
                            foreach (var member in tst.Members)
                            {
                                // Among members of equal length the first one found is kept.
                                if (member[lang].Length > longest.Length)
                                {
                                    longestKey = member.Key;
                                    longest = member[lang];
                                }
                            }
                            strLoc = strLoc.Replace(locToken, longest);
                            // Only later entries get a leading "\n", so two sets give "
                            // Zone=forest\n  Mode=hard".
                            usages += string.Format("{0}  {1}={2}", usages.Length > 0 ? "\n" : "", tst.SetName, longestKey);
                        }
                    }
                }

                if (strLoc.Length > result_str.Length)
                {
                    result_str = strLoc;
                    result_sets = str.StringName + ": " + str.PresenceString[Global.ENGLISH] + "\n" + usages;
                }
            }
        }

        /// <summary>
        /// Searches English first, then each supported language; a language replaces the current
        /// winner only when strictly longer, so English wins ties.
        /// </summary>
        private void CheckLongString_Click(object sender, EventArgs e)
        {
            string longerstrE = string.Empty;
            string longerstrEsets = string.Empty;
            CheckLongStringForLang(Global.ENGLISH, out longerstrE, out longerstrEsets);

            string longest = longerstrE;
            string longestsets = longerstrEsets;
            string langwinner = Global.ENGLISH;

            for (int i = 0; i < _project.SupportedLanguages.Count; i++)
            {
                var lang = _project.SupportedLanguages[i];

                string tmpStr;
                string tmpSets;
                CheckLongStringForLang(lang.Code, out tmpStr, out tmpSets);

                if (tmpStr.Length > longest.Length)
                {
                    longest = tmpStr;
                    longestsets = tmpSets;
                    langwinner = lang.Code;
                }
            }

            string spacer = "----------------------------------------------------";
            // Format indices are out of argument order: {7} is the spacer line placed between the
            // English block and the overall block.
            MessageBox.Show(string.Format("Longest English string is {0} characters.\n{1}\n\n{2}\n\n{7}\n\nLongest overall string is {3} characters in {4}.\n{5}\n\n{6}",
                longerstrE.Length, longerstrE, longerstrEsets,
                longest.Length, langwinner, longest, longestsets, spacer), "Longest String");
        }

        /// <summary>
        /// Edit events from all three grids go to OnPliEdit; removal events go through handlers
        /// specific to each grid.
        /// </summary>
        private void SetMembersGrid_OnEdit(DataGridViewRow me)
        {
            OnPliEdit(me as PresenceRow);
        }

        private void SetMembersGrid_OnRemove(DataGridViewRow me)
        {
            OnSetMemberRemoved(me as PresenceRow);
        }

        private void SetsGrid_OnEdit(DataGridViewRow me)
        {
            OnPliEdit(me as PresenceRow);
        }

        private void SetsGrid_OnRemove(DataGridViewRow me)
        {
            OnSetRemoved(me as PresenceRow);
        }

        private void RichPresenceGrid_OnEdit(DataGridViewRow me)
        {
            OnPliEdit(me as PresenceRow);
        }

        private void RichPresenceGrid_OnRemove(DataGridViewRow me)
        {
            OnPliRemove(me as PresenceRow);
        }

        /// <summary>
        /// Skipped while SetsGrid_SelectionChanged is refilling the member grid.
        /// </summary>
        private void RichPresenceGrid_SelectionChanged(object sender, EventArgs e)
        {
            if (!_ignoreSelectionChange)
            {
                OnPliClick();
            }
        }

        /// <summary>
        /// The flag covers the whole refill, because clearing and adding member rows raises
        /// SetMembersGrid_SelectionChanged, which would otherwise rebuild the preview each time.
        /// _activeSetName is set before OnPliClick, so a member selected after the refill is
        /// recorded under the newly shown set.
        /// </summary>
        private void SetsGrid_SelectionChanged(object sender, EventArgs e)
        {
            if (_ignoreSelectionChange)
            {
                return;
            }

            _ignoreSelectionChange = true;

            SetMembersGrid.Rows.Clear();
            // MultiSelect is off, so at most one set row is selected and the first selected row is
            // the one used.
            if (SetsGrid.SelectedRows.Count > 0)
            {
                var selected = SetsGrid.SelectedRows[0] as PresenceRow;
                var set = selected.Data as RichPresenceSet;
                
                _activeSetName = set.SetName;

                ShowSetMembers(selected);

                foreach (var member in set.Members)
                {
                    AddSetMember(set, member);
                }
            }
            else
            {
                HideSetMembers();
            }
            OnPliClick();
            // Cleared after the single OnPliClick, so later user selections rebuild the preview
            // again.
            _ignoreSelectionChange = false;
        }

        private void SetMembersGrid_SelectionChanged(object sender, EventArgs e)
        {
            if (!_ignoreSelectionChange)
            {
                OnPliClick();
            }
        }
    }
}
