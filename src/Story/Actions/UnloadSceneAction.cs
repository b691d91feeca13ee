/*
 * Unloads the named scene asynchronously as a story action; the label reads 'None' when no scene
 * is set.
 */
using System.Collections;
using PsychoticBathtub.Attributes;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace PsychoticBathtub.Story.Actions
{
    [System.Serializable]
    public class UnloadSceneAction: StoryAction
    {
        [Header("Unload Scene Action")]
        [Scene]
        [SerializeField]
        private string scene;
        [SerializeField]
        private bool additive = true;

        public string Scene => scene;

        public override string Name =>
            string.IsNullOrEmpty(scene) ? "<b>Unload Scene</b> 'None'" : $"<b>Unload Scene</b> '{scene}'";
        public override Color Color => Color.red;
        
        protected override IEnumerator Execute()
        {
            var asyncUnload = SceneManager.UnloadSceneAsync(scene);
            // When blocking, poll each frame until the unload is done; a null operation, which
            // Unity returns when the scene cannot be unloaded, ends the wait at once.
            if (blocking)
            {
                while (asyncUnload != null && !asyncUnload.isDone)
                    yield return null;
            }
        }
    }
}
