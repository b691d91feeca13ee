using UnityEngine;

namespace PsychoticBathtub.Gameplay
{
    /// <summary>
    /// What a button does: Execute runs each time the Button on the same object is clicked.
    /// </summary>
    [RequireComponent( typeof( Button ) )]
    public abstract class ButtonAction : MonoBehaviour
    {
        private void Awake()
        {
            GetComponent<Button>().Clicked += Execute;
        }

        protected abstract void Execute();
    }
}
