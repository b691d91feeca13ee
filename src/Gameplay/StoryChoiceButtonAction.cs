/*
 * Sends the story manager to the node that a sibling StoryChoice points at, then deactivates this
 * button's parent object.
 */
using PsychoticBathtub.Story;
using UnityEngine;

namespace PsychoticBathtub.Gameplay
{
    [RequireComponent( typeof( Button ) )]
    [RequireComponent(typeof(StoryChoice))]
    public class StoryChoiceButtonAction : ButtonAction
    {
        protected override void Execute()
        {
            StoryChoice storyChoice = GetComponent<StoryChoice>();
            if (storyChoice.TargetStoryNode == null)
            {
                Debug.LogError($"StoryChoice {this.name} had no TargetStoryNode");
                return;
            }
            
            // The target node's GameObject is activated before it is triggered; a missing target
            // only logs an error and changes nothing.
            if (!storyChoice.TargetStoryNode.gameObject.activeSelf)
            {
                storyChoice.TargetStoryNode.gameObject.SetActive(true);
            }
            
            StoryManager.Get().TriggerNode(storyChoice.TargetStoryNode);
        
            transform.parent.gameObject.SetActive(false);
        }
    }
}
