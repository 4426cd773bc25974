/*
 * Holds one instance of each editor view in settable properties, so other code can reach every
 * editor through a single object. RefreshVisibility passes a project to two of them.
 */
using ServiceConfig.Model;
using ServiceConfig.View.Editor.Activities;

namespace ServiceConfig.View
{
    public class EditorSet
    {
        public ConfigEditorView Config { get; set; }

        public AchievementEditorView Achievements { get; set; }

        public AchievementGroupEditorView AchievementGroup { get; set; }

        public RichPresenceEditorView RichPresence { get; set; }

        public ActivityEditorView Activities { get; set; }

        public ActivityActorEditorView ActivityActor { get; set; }

        public ActivityMechanicEditorView ActivityMechanic { get; set; }

        public ActivityZoneEditorView ActivityZone { get; set; }

        public ActivitySubCategoryEditorView ActivitySubCategory { get; set; }

        public HeroStatsEditorView HeroStats { get; set; }

        /// <summary>
        /// Achievements and AchievementGroup must be assigned before this call, or it throws a
        /// NullReferenceException. The other editor views are not refreshed here.
        /// </summary>
        public void RefreshVisibility(Project project)
        {
            Achievements.RefreshVisibility(project);
            AchievementGroup.RefreshVisibility(project);
        }
    }
}
