/*
 * Story action that shows the scene's Bathtub when executed and hides it again on reset, doing
 * nothing when none exists.
 */
using System.Collections;
using UnityEngine;

namespace PsychoticBathtub.Story.Actions
{
    [System.Serializable]
    public class ShowIsometricBathtub : StoryAction
    {
        public override string Name => "<b>Show Bathtub</b>";
        public override Color Color => Color.white;

        protected override IEnumerator Execute()
        {
            // Passing true makes the search include inactive objects, so a hidden bathtub is
            // found.
            var bathtub = Object.FindObjectOfType<Bathtub>(true);
            if (bathtub != null)
            {
                bathtub.gameObject.SetActive(true);
            }
            
            yield return null;
        }

        protected override void OnReset()
        {
            var bathtub = Object.FindObjectOfType<Bathtub>(true);
            if (bathtub != null)
            {
                bathtub.gameObject.SetActive(false);
            }
        }
    }
}
