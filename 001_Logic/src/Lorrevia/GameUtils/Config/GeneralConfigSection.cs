/*
 * Keeps the UI language in a General section. Localization.language gives the default at
 * construction, and Gather copies it in again just before each save.
 */
namespace Lorrevia.GameUtils.Config
{
    /// <summary>
    /// Settings of the whole console: the UI language.
    /// </summary>
    public class GeneralConfigSection : ConfigSection
    {
        public GeneralConfigSection()
            : base("General")
        {
            AddItem(ConfigParameter.CreateStringParameter("Language", Localization.language));
        }

        protected override void Gather()
        {
            GetItem<string>("Language").Value = Localization.language;
        }

        public override void Apply()
        {
            string language = GetItem<string>("Language").Value;
            // A null or empty stored language leaves the current language in place.
            if (!string.IsNullOrEmpty(language))
            {
                Localization.language = language;
            }
        }
    }
}
