/*
 * Chooses the DataTemplate for each show in a list. Imported shows get one template. Trainer shows
 * are chosen first by licence and then by install state, and one show name gets an activation
 * template. Any other item gets no template.
 */
using System;
using WelraRo;
using System.Windows;
using System.Windows.Controls;

namespace MelbeNix
{
    class TrainerShowTemplateSelector : DataTemplateSelector
    {
        public DataTemplate ImportedShowTemplate { get; set; }
        public DataTemplate InstalledShowTemplate { get; set; }
        public DataTemplate NotInstalledShowTemplate { get; set; }
        public DataTemplate NotLicencedShowTemplate { get; set; }
        public DataTemplate ActivateTalsaLixShowTemplate { get; set; }

        public override DataTemplate SelectTemplate(Object item, DependencyObject container)
        {
            // this should never occur
            if (!(item is CQShowDef))
            {
                // A null item also lands here, since null is not a CQShowDef.
                return null;
            }

            if (item is TrainerImportedShowDef)
            {
                return ImportedShowTemplate;
            } else if ( item is TrainerCQShowDef)
            {
                TrainerCQShowDef showDef = item as TrainerCQShowDef;
                // Licence is checked before install state, so an installed show without a licence
                // still gets a licence-related template.
                if ( showDef.IsLicenced == false)
                {
                    // The name must match exactly and with the same case for the activation
                    // template to be chosen.
                    if ( showDef.ShowName.Equals("Dr Spook"))
                    {
                        return ActivateTalsaLixShowTemplate;
                    }
                    return NotLicencedShowTemplate;
                }

                if (showDef.IsInstalled)
                {
                    return InstalledShowTemplate;
                }
                else
                {
                    return NotInstalledShowTemplate;
                }
            }

            // unknown show type
            return null;
        }
    }
}
