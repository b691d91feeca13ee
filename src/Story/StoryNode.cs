using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace PsychoticBathtub.Story
{
    /// <summary>
    /// A point of the story: its steps, run in order, and the object holding its choice buttons,
    /// hidden until a step shows it.
    /// </summary>
    public class StoryNode : MonoBehaviour
    {
        [SerializeReference]
        private List<StoryAction> actions = new List<StoryAction>();
        [SerializeField]
        private GameObject choices;

        public GameObject Choices => choices;

        public IEnumerator Run()
        {
            // Each step runs to its end before the next starts, so a blocking step holds the rest.
            foreach (StoryAction action in actions)
            {
                yield return action.Run();
            }
        }

        public void ResetActions()
        {
            foreach (StoryAction action in actions)
            {
                action.Reset();
            }
        }
    }
}
