/*
 * Passes the serialized section name to the story manager's TriggerSection whenever this button
 * action executes.
 */
using PsychoticBathtub.Story;
using UnityEngine;

namespace PsychoticBathtub.Gameplay
{
    public class TriggerStorySectionButtonAction: ButtonAction
    {
        [SerializeField]
        private string storySection;
        protected override void Execute()
        {
            StoryManager.Get().TriggerSection(storySection);
        }
    }
}
