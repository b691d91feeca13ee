using UnityEngine;

namespace PsychoticBathtub
{
    /// <summary>
    /// Marks the bathtub object that the ShowIsometricBathtub story step shows and hides.
    /// </summary>
    public class Bathtub : MonoBehaviour
    {
    }
}
