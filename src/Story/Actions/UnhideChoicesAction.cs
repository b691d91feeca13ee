/*
 * Asks the story manager to show hidden choices when executed and to hide the current choices on
 * reset, waiting one frame after showing.
 */
using System.Collections;
using UnityEngine;

namespace PsychoticBathtub.Story.Actions
{
    [System.Serializable]
    public class UnhideChoicesAction : StoryAction
    {
        public override string Name => "<b>Unhide Choices</b>";
        public override Color Color => Color.cyan;

        protected override IEnumerator Execute()
        {
            StoryManager.Get().ShowHiddenChoices();

            yield return null;
        }

        protected override void OnReset()
        {
            StoryManager.Get().HideCurrentChoices();
        }
    }
}
