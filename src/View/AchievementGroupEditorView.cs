/*
 * Edits a project's achievement groups in a grid with Id, group name and PS5 image columns, plus a
 * panel showing the selected group's localized title and art and the shared trophy set name.
 * SetupProject fills the grid from a Project; GetGroups and GetTrophySetName read the edits back,
 * writing each row's Id cell and PS5 image into its bound AchievementGroup. Adding, duplicating,
 * moving and removing rows renumber groups by grid position through UpdateAchievementIds and raise
 * OnValueChanged. The row at AchievementGroup.BASE_GROUP_INDEX cannot be edited, moved or removed.
 * While the strings editor window is open, editing is disabled and the parent form minimized;
 * closing it runs SetupProject again.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using ServiceConfig.Controller;
using ServiceConfig.Model;
using ServiceConfig.Util;
using ServiceConfig.View;

using ServiceConfig.Properties;

namespace ServiceConfig.View
{ 
   public partial class AchievementGroupEditorView : UserControl
   {
      /// <summary>
      /// Raised through GeneralValueChanged after any change to names, images, row order or row
      /// count.
      /// </summary>
      [Category("Data")]
      [Description("Value Changed")]
      public event ValueChangedHandler OnValueChanged;
      public delegate void ValueChangedHandler();

      /// <summary>
      /// Raised only after the strings editor reports a save, and after OnValueChanged.
      /// </summary>
      [Category("Data")]
      [Description("Save Requested")]
      public event SaveRequestHandler OnSaveRequested;
      public delegate void SaveRequestHandler();

      /// <summary>
      /// Assigned in SetupProject; the strings editor and the reload on its close both read it.
      /// </summary>
      public  Project      Project;
      /// <summary>
      /// Each column name is paired with an index; the indices must match the order in which the
      /// constructor adds the columns: Id 0, Group Name 1, PS5 2.
      /// </summary>
      private string       ID_COL                          = "Id";
      private int          ID_IDX                          = 0;
      private string       FRIENDLY_COL                    = "Group Name";
      private int          FRIENDLY_IDX                    = 1;
      private string       PS5_COL                         = "PS5";
      private int          PS5_IDX                         = 2;
      private StringsEditorView    _stringsEditor              = null;
      /// <summary>
      /// Replaced in SetupProject; edits are stored in it under the current language code.
      /// </summary>
      private GameConfigString     _trophySetName              = new GameConfigString();
      /// <summary>
      /// Null while nothing is selected and while the selection panel is being refilled, so the
      /// name box handler knows when to ignore changes.
      /// </summary>
      private AchievementGroupGridViewRow _selectedRow;

      public AchievementGroupEditorView()
      {
         // Must run first, because Table and the other controls are created here.
         InitializeComponent();

         // Add Columns
         Table.DataGrid.AddTextColumn     (ID_COL,         true);
         Table.DataGrid.AddTextColumn     (FRIENDLY_COL,   true);

         Table.DataGrid.AddImageColumn    (PS5_COL);

         Table.DataGrid.ColumnHeadersDefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;

         Table.DataGrid.Columns[ID_COL].AutoSizeMode = DataGridViewAutoSizeColumnMode.DisplayedCells;

         Table.DataGrid.Columns[PS5_COL].AutoSizeMode = DataGridViewAutoSizeColumnMode.DisplayedCells;

         // Gives the grid a default row before any project is loaded.
         AddRow(AchievementGroup.Default);

         foreach (DataGridViewColumn col in Table.DataGrid.Columns)
         {
            // UpdateAchievementIds numbers groups by row position, so header clicks must not
            // reorder the rows.
            col.SortMode = DataGridViewColumnSortMode.NotSortable;
         }

         // Replaces the designer's CenterImage so art is scaled to fit the box.
         AchievementGroupArt.IconSizeMode = PictureBoxSizeMode.Zoom;
      }

      public void SetupProject(Project project)
      {
         // Runs even for a null project, before the null check below.
         Table.SetupProject(project);

         Project             = project;
         // A null project or a null TrophySetName leaves an empty GameConfigString to edit.
         _trophySetName      = project?.TrophySetName ?? new GameConfigString();

         // With no groups, visibility and selection UI are not refreshed.
         if (Project == null || Project.AchievementGroups == null)
            return;
         
         foreach(AchievementGroup group in Project.AchievementGroups)
         {
            AddRow(group);
         }

         // An empty group list still gets a default row.
         if(Project.AchievementGroups.Count == 0)
         {
            AddRow(AchievementGroup.Default);
         }

         // project is non-null here because of the check above, which RefreshVisibility needs.
         RefreshVisibility(project);
         
         // With no selection, UpdateSelectionUi hides the header and panel and clears
         // _selectedRow.
         if(Table.DataGrid.SelectedRows.Count == 0)
         {
            UpdateSelectionUi();
         }
      }

      /// <summary>
      /// Returns the rows' own AchievementGroup objects in grid order, not copies, after writing
      /// each row's Id cell and PS5 image back into them.
      /// </summary>
      public List<AchievementGroup> GetGroups()
      {
         List<AchievementGroup> groups = new List<AchievementGroup>();

         foreach(AchievementGroupGridViewRow row in Table.DataGrid.Rows)
         {
            AchievementGroup group = row.Data;

            group.Index = ExtendedDataGridView.GetInt(row.Cells[ID_COL].Value);

            // The path comes from the image held in the cell, so an image changed through the cell
            // is picked up here.
            group.PS5ImagePath = ImageController.GetImagePath(ExtendedDataGridView.GetImage(row.Cells[PS5_COL].Value));

            // Called after Index is written, the same order Table_OnAdd and Table_OnDuplicate use.
            group.UpdateLocalizationKeys();
            groups.Add(group);
         }
         return groups;
      }

      public GameConfigString GetTrophySetName()
      {
         return _trophySetName;
      }

      /// <summary>
      /// Builds a row bound to grp, fills the Id, the name in the table's current language and the
      /// PS5 image, and appends it at the bottom.
      /// </summary>
      private void AddRow(AchievementGroup grp)
      {
         // Create row
         AchievementGroupGridViewRow groupRow = new AchievementGroupGridViewRow();
         groupRow.CreateCells(Table.DataGrid);
         groupRow.Data = grp;

         // Populate cells
         groupRow.Cells[ID_IDX].Value    = grp.Index;

         // Friendly name
         Table.DataGrid.SetGameConfigCell(groupRow.Cells[FRIENDLY_IDX], grp.Name, Table.LanguageCode);

         // Parallel.Invoke with one action runs it and blocks until it finishes, so the image is
         // in the cell before the row is added; a failed load leaves the cell null.
         System.Threading.Tasks.Parallel.Invoke(() =>
         {
            // Images
            GameConfigImage image = ImageController.LoadImage(grp.PS5ImagePath);

            groupRow.Cells[PS5_IDX].Value = image?.Image;
         } );

         groupRow.Height = 34;

         Table.DataGrid.Rows.Add(groupRow);
      }
      
      /// <summary>
      /// Hides the PS5 column unless the project lists PS5; project must not be null.
      /// </summary>
      public void RefreshVisibility(Project project)
      {
         bool showPs5 = project.SupportedPlatforms.Contains(ePlatform.PS5);

         Table.DataGrid.Columns[PS5_COL].Visible = showPs5;
      }
      
      /// <summary>
      /// The header and panel are shown only while a row is selected, and only the first selected
      /// row is shown.
      /// </summary>
      private void UpdateSelectionUi()
      {
         CurrentHeader.Visible = Table.DataGrid.SelectedRows.Count > 0;
         CurrentPanel.Visible  = Table.DataGrid.SelectedRows.Count > 0;

         if(Table.DataGrid.SelectedRows.Count == 0)
         {
            _selectedRow = null;
            return;
         }
         
         // Must reset here, because changing language can otherwise use data from previous selection
         _selectedRow = null;

         // A selected row that is not an AchievementGroupGridViewRow gives null, and
         // SetSelectionUi then hides the panel.
         AchievementGroupGridViewRow row = Table.DataGrid.SelectedRows[0] as AchievementGroupGridViewRow;
         
         SetSelectionUi(row);
         
         // Set only after the text boxes are filled, so value-change events raised while filling
         // them are ignored instead of written into a row.
         _selectedRow = row;
      }
      
      private void SetSelectionUi(AchievementGroupGridViewRow row)
      {
         if(row == null)
         {
            CurrentPanel.Visible = false;

            AchievementGroupArt.Visible = false;

            return;
         }

         bool isBaseGroup = false;
         
         // The base group's panel and art are hidden, but its text is still loaded below.
         if(row.Index == AchievementGroup.BASE_GROUP_INDEX)
         {
            CurrentPanel.Visible = false;

            AchievementGroupArt.Visible = false;

            isBaseGroup = true;
         }
         else
         {
            CurrentPanel.Visible = true;

            AchievementGroupArt.Visible = true;
         }

         string lang = Table.LanguageCode;

         // With no language code, the boxes and header keep their previous contents.
         if(lang != string.Empty)
         {
            AchievementSetNameBox.Text = _trophySetName[lang];

            // For example, a group whose FriendlyName is "Bosses" gets the header "Bosses - "
            // followed by the table's locale.
            CurrentHeader.Header = row.Data.FriendlyName + " - " + Table.Locale.ToString();

            AchievementGroupNameBox.Text = row.Data.Name[lang];

            if(!isBaseGroup)
            {
               string path = null;

               // ImagePath takes precedence over PS5ImagePath; when both are empty, null is passed
               // to SetIconFromFile.
               if(!string.IsNullOrEmpty(row.Data.ImagePath))
               {
                  path = row.Data.ImagePath;
               }
               else if(!string.IsNullOrEmpty(row.Data.PS5ImagePath))
               {
                  path = row.Data.PS5ImagePath;
               }

               AchievementGroupArt.SetIconFromFile(path);
            }
         }
      }
      
      private int GetNumRows()
      {
         return Table.DataGrid.Rows.Count;
      }
      
      private void AlertCannotDeleteBaseGroup()
      {
         // Shown both for removing and for moving the base group.
         string text    = "The base group cannot be moved or deleted";
         string caption = "Invalid Action";
			MessageBox.Show(text, caption, MessageBoxButtons.OK);
      }

      /// <summary>
      /// Reverses DisableEditing when the strings editor closes.
      /// </summary>
      private void EnableEditing()
      {
         AchievementGroupNameBox.Enabled = true;
         AchievementSetNameBox.Enabled   = true;

         CurrentPanel.Enabled           = true;

         AchievementGroupArt.Enabled    = true;

         Table.DataGrid.Enabled          = true;
      }

      private void DisableEditing()
      {
         AchievementGroupNameBox.Enabled = false;
         AchievementSetNameBox.Enabled   = false;

         AchievementGroupArt.Enabled    = false;

         CurrentPanel.Enabled           = false;

         Table.DataGrid.Enabled          = false;
      }
      
      /// <summary>
      /// Gives each row an Index equal to its grid position, leaving the row at position
      /// BASE_GROUP_INDEX untouched; a row whose Index is 5 but which now sits at any other
      /// position 3 is logged and set to 3.
      /// </summary>
      private void UpdateAchievementIds()
      {
         bool changed   = false;

         Int16 i        = 0;

         foreach(AchievementGroupGridViewRow row in Table.DataGrid.Rows)
         {
            // @Hack, hardcoded value
            if(i == AchievementGroup.BASE_GROUP_INDEX)
            {
               i++;

               continue;
            }


            AchievementGroup group = row.Data;

            if(group.Index != i)
            {
               LogController.Log($"   Updating achievement group '{group.FriendlyName}' id from {group.Index} to {i}");

               group.Index             = i;

               row.Cells[ID_IDX].Value = i;

               changed             = true;
            }
            
            i++;
         }
         
         // Must call this after we have updated all internal achievements for all rows
         foreach(AchievementGroupGridViewRow row in Table.DataGrid.Rows)
         {
            // Runs as a second pass so keys are rebuilt only once all indices are final; |= also
            // counts key changes as a change.
            changed |= row.Data.UpdateLocalizationKeys();
         }
        
         // This is to update the new NP Trophy id, now that we have updated all ids
         if(changed)
         {
            // Listeners are notified once, however many rows changed.
            GeneralValueChanged();
         }
      }

      //
      // Events
      //
      private void GeneralValueChanged()
      {
         // Does nothing when no listener is attached.
         if(OnValueChanged != null)
         {
            OnValueChanged();
         }
      }

      private void AchievementGroupNameBox_OnValueChanged()
      {
         // @Hack, this happens when the rows are first added, which resets the main Data object
         if(_selectedRow == null)
         {
            return;
         }

         // This should set reference fields
         _selectedRow.Data.Name[Table.LanguageCode] = AchievementGroupNameBox.Text;

         // Rewrites the grid cell so the table shows the typed name in the current language.
         Table.DataGrid.SetGameConfigCell(_selectedRow.Cells[FRIENDLY_IDX], _selectedRow.Data.Name, Table.LanguageCode);

         GeneralValueChanged();
      }

      private void AchievementSetNameBox_OnValueChanged()
      {
         // Stored under the current language whether or not a row is selected.
         _trophySetName[Table.LanguageCode] = AchievementSetNameBox.Text;

         GeneralValueChanged();
      }

      /// <summary>
      /// Marks the data changed, then asks the host to save.
      /// </summary>
      private void StringsEditor_OnSaved()
      {
         GeneralValueChanged();

         if(OnSaveRequested != null)
         {
            OnSaveRequested();
         }
      }
      
      private void StringsEditor_OnFormClosed(object sender, FormClosedEventArgs e)
      {
         // Cleared so the next Edit Localizations opens a new editor.
         _stringsEditor = null;

         EnableEditing();

         // Quietly refresh the UI to pick up any changes
         Global.IsInGameConfigMode = false;

         // Global.IsInGameConfigMode is set false only while the view refills from Project, then
         // set to true.
         SetupProject(Project);

         Global.IsInGameConfigMode = true;

         // Restores the parent form, which was minimized when the editor opened.
         ParentForm.WindowState = FormWindowState.Normal;
         ParentForm.BringToFront();
      }

      private void Table_OnAdd(object sender, EventArgs e)
      {
         AchievementGroup group = new AchievementGroup();

         // The row count before the add, so with 3 rows the new group gets Index 3 and the English
         // name "New group 3".
         group.Index              = GetNumRows();

         group.Name[Global.ENGLISH] = $"New group {GetNumRows()}";

         group.UpdateLocalizationKeys();

         LogController.Log($"Adding new group {group.FriendlyName}");

         AddRow(group);

         GeneralValueChanged();
      }

      private void Table_OnCellMouseClick(object sender, DataGridViewCellMouseEventArgs e)
      {
         // Nothing to edit on the header row or the base group
         if((e.RowIndex == -1) ||
            (Table.DataGrid.SelectedRows[0].Index == AchievementGroup.BASE_GROUP_INDEX))
         {
            return;
         }

         // Only a click on the PS5 cell acts: EditImageCell checks the file with the PS5 trophy
         // validator, and on success the path is stored on the group.
         if(e.ColumnIndex == PS5_IDX)
         {
            AchievementGroupGridViewRow row = Table.DataGrid.Rows[e.RowIndex] as AchievementGroupGridViewRow;

            string file = "";
            if (Table.DataGrid.EditImageCell(ref file, PlatformControllerPS5.TrophyImageValidator, row.Cells[e.ColumnIndex], e))
            {
               row.Data.PS5ImagePath = file;

               // Refreshes the panel so the art box picks up the new PS5 image when ImagePath is
               // empty.
               UpdateSelectionUi();
               GeneralValueChanged();
            }
         }
      }

      private void Table_OnCellMouseDoubleClick(object sender, DataGridViewCellMouseEventArgs e)
      {
         // The base group cannot be edited
         if(Table.DataGrid.SelectedRows[0].Index == AchievementGroup.BASE_GROUP_INDEX)
         {
            return;
         }

         if (e.RowIndex < 0 || e.ColumnIndex < 0)
            return;

         //only allow editing cells of selected row
         if (e.RowIndex == Table.DataGrid.SelectedRows[0].Index)
         {
            // Editing starts only in the row that is already selected.
            DataGridViewCell cell = Table.DataGrid.Rows[e.RowIndex].Cells[e.ColumnIndex];

            Table.DataGrid.CurrentCell = cell;

            Table.DataGrid.BeginEdit(true);
         }
      }

      private void Table_OnCellValueChanged(object sender, EventArgs e)
      {
      }

      private void Table_OnDuplicate(object sender, EventArgs e)
      {
         if (Table.DataGrid.SelectedRows.Count == 0)
         {
            return;
         }
         AchievementGroupGridViewRow row = Table.DataGrid.SelectedRows[0] as AchievementGroupGridViewRow;

         if (row != null)
         {
            // Copies the selected group; Index is the row count, so the copy is numbered by its
            // position at the end.
            AchievementGroup newGroup = new AchievementGroup(row.Data);
            newGroup.Index            = GetNumRows();
            // Taken from the cell's image rather than the source group's field, so an image
            // changed in the grid is copied.
            newGroup.PS5ImagePath     = ImageController.GetImagePath(ExtendedDataGridView.GetImage(row.Cells[PS5_COL].Value));
            
            // Update trophy id
            newGroup.UpdateLocalizationKeys();
            
            LogController.Log($"Duplicating achievement group {newGroup.Index} - {newGroup.FriendlyName} ");

            AddRow(newGroup);
            
            // Selects the new copy, which refreshes the panel through the selection handler.
            Table.DataGrid.SelectLast();

            GeneralValueChanged();
         }
      }

      private void Table_OnLanguageChanged(Language language)
      {
         string lang = Table.LanguageCode;

         foreach(AchievementGroupGridViewRow row in Table.DataGrid.Rows)
         {
            AchievementGroup group = row.Data;

            // Every row's name cell is rewritten in the new language, not only the selected one.
            Table.DataGrid.SetGameConfigCell(row.Cells[FRIENDLY_IDX], group.Name, lang);
         }

         bool tmpInGameConfig          = Global.IsInGameConfigMode;

         // The panel is refilled with config mode off, then the previous mode is restored.
         Global.IsInGameConfigMode     = false;

         UpdateSelectionUi();

         Global.IsInGameConfigMode     = tmpInGameConfig;
      }

      private void Table_OnEditLocalizations(object sender, EventArgs e)
      {
         // A second request only brings the open editor forward and minimizes the parent.
         if(_stringsEditor != null)
         {
            _stringsEditor.BringToFront();
            ParentForm.WindowState = FormWindowState.Minimized;

            return;
         }

         _stringsEditor = new StringsEditorView(Project);
         _stringsEditor.AddString(_trophySetName);

         // Add unique achievements
         foreach(AchievementGroup group in Project.AchievementGroups)
         {
            if(group.Index == AchievementGroup.BASE_GROUP_INDEX)
            {
               continue;
            }

            _stringsEditor.AddString(group.Name);
         }

         _stringsEditor.Show();

         _stringsEditor.FormClosed   += StringsEditor_OnFormClosed;
         _stringsEditor.OnSaved      += StringsEditor_OnSaved;

         // Editing stays disabled until StringsEditor_OnFormClosed runs.
         DisableEditing();

         ParentForm.WindowState = FormWindowState.Minimized;
      }
      
      private void Table_OnMoveDown(object sender, EventArgs e)
      {
         if(Table.DataGrid.SelectedRows.Count == 0)
         {
            return;
         }

         int index = (Table.DataGrid.SelectedRows[0] as AchievementGroupGridViewRow).Index;

         // Protect the base group
         if(index == AchievementGroup.BASE_GROUP_INDEX)
         {
            AlertCannotDeleteBaseGroup();

            return;
         }

         LogController.Log($"Moving achievement {index} down");

         Table.DataGrid.MoveSelectionDown();

         UpdateAchievementIds();
      }

      private void Table_OnMoveUp(object sender, EventArgs e)
      {
         if(Table.DataGrid.SelectedRows.Count == 0)
         {
            return;
         }

         int index = (Table.DataGrid.SelectedRows[0] as AchievementGroupGridViewRow).Index;

         // Protect the base group
         // Also, we don't allow re-ordering to the 2nd slot, because that should be the "rarest group"
         if((index == AchievementGroup.BASE_GROUP_INDEX) || (index == AchievementGroup.BASE_GROUP_INDEX + 1))
         {
            AlertCannotDeleteBaseGroup();
            return;
         }

         LogController.Log($"Moving achievement {index} up");

         Table.DataGrid.MoveSelectionUp();

         UpdateAchievementIds();
      }

      private void Table_OnRemove(object sender, EventArgs e)
      {
         // Possibly in multi-select
         foreach(AchievementGroupGridViewRow row in Table.DataGrid.SelectedRows)
         {
            // Don't allow the default group to be removed
            if(row.Index == AchievementGroup.BASE_GROUP_INDEX)
            {
               AlertCannotDeleteBaseGroup();
            }
            else
            {
               Table.DataGrid.Rows.Remove(row);
               UpdateAchievementIds();
            }
         }
      }

      private void Table_OnSelectionChanged(object sender, EventArgs e)
      {
         // Quietly refresh the UI to pick up any changes
         bool prevConfigMode       = Global.IsInGameConfigMode;

         // The panel is refilled with config mode off, then the previous mode is restored.
         Global.IsInGameConfigMode = false;

         UpdateSelectionUi();

         Global.IsInGameConfigMode = prevConfigMode;
      }

      private bool Table_OnValidate()
      {
         // Validation always passes.
         return true;
      }

   }
}
