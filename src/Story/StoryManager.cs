using System.Collections;
using PsychoticBathtub.Effects;
using UnityEngine;

namespace PsychoticBathtub.Story
{
    /// <summary>
    /// Runs the story: triggers its nodes, shows and hides the current node's choices, and starts a
    /// section (a child object holding its nodes) behind a fade to black that resets the story.
    /// </summary>
    public class StoryManager : MonoBehaviour
    {
        private static StoryManager _instance;

        private StoryNode _currentNode;

        public static StoryManager Get()
        {
            return _instance;
        }

        private void Awake()
        {
            _instance = this;
        }

        public void TriggerNode( StoryNode node )
        {
            _currentNode = node;
            StartCoroutine( node.Run() );
        }

        public void TriggerNodeByName( string nodeName )
        {
            foreach (StoryNode node in GetComponentsInChildren<StoryNode>( true ))
            {
                if (node.name == nodeName)
                {
                    TriggerNode( node );
                    return;
                }
            }

            Debug.LogError( $"StoryManager has no StoryNode named {nodeName}" );
        }

        public void ShowHiddenChoices()
        {
            SetCurrentChoicesActive( true );
        }

        public void HideCurrentChoices()
        {
            SetCurrentChoicesActive( false );
        }

        private void SetCurrentChoicesActive( bool active )
        {
            // Before the first node, or on a node without choices, there is nothing to show or hide.
            if (_currentNode != null && _currentNode.Choices != null)
            {
                _currentNode.Choices.SetActive( active );
            }
        }

        public void TriggerSection( string section )
        {
            Transform sectionTransform = transform.Find( section );
            StoryNode firstNode = sectionTransform != null
                ? sectionTransform.GetComponentInChildren<StoryNode>( true )
                : null;
            if (firstNode == null)
            {
                Debug.LogError( $"StoryManager has no story section {section}" );
                return;
            }

            StartCoroutine( StartSection( firstNode ) );
        }

        private IEnumerator StartSection( StoryNode firstNode )
        {
            yield return ScreenFader.Get().FadeToBlack();

            // Steps undo themselves while the current node is still the old one, so its choices hide.
            foreach (StoryNode node in GetComponentsInChildren<StoryNode>( true ))
            {
                node.ResetActions();
            }

            TriggerNode( firstNode );
            yield return ScreenFader.Get().FadeInFromBlack();
        }
    }
}
