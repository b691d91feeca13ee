/*
 * Triggers a story node by its serialized name through the story manager, then yields one frame;
 * the label shows that name when it is set.
 */
using System.Collections;
using UnityEngine;

namespace PsychoticBathtub.Story.Actions
{
    [System.Serializable]
    public class TriggerStoryNodeAction : StoryAction
    {
        [Header("Trigger Story Node Action")]
        [SerializeField] private string storyNodeName;

        public override Color Color => Color.magenta;
        public override string Name => string.IsNullOrWhiteSpace(storyNodeName) ? "<b>Trigger</b> Story Node" : $"<b>Trigger</b> {storyNodeName}";

        protected override IEnumerator Execute()
        {
            StoryManager.Get().TriggerNodeByName(storyNodeName);

            yield return null;
        }
    }
}
