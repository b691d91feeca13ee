using UnityEngine;

namespace PsychoticBathtub.Story
{
    /// <summary>
    /// The story node that a choice button leads to.
    /// </summary>
    public class StoryChoice : MonoBehaviour
    {
        [SerializeField]
        private StoryNode targetStoryNode;

        public StoryNode TargetStoryNode => targetStoryNode;
    }
}
