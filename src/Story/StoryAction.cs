using System.Collections;
using UnityEngine;

namespace PsychoticBathtub.Story
{
    /// <summary>
    /// One step of a story node: its node runs it, and resets it when the story starts again, so
    /// that the step undoes itself.
    /// </summary>
    [System.Serializable]
    public abstract class StoryAction
    {
        [SerializeField]
        protected bool blocking;

        public abstract string Name { get; }
        public abstract Color Color { get; }

        public IEnumerator Run()
        {
            return Execute();
        }

        public void Reset()
        {
            OnReset();
        }

        protected abstract IEnumerator Execute();

        protected virtual void OnReset()
        {
        }
    }
}
