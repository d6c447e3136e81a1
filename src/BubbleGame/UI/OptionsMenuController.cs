using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace BubbleGame.UI
{
    /// <summary>
    /// Only holds a slider reference so far.
    /// </summary>
    public class OptionsMenuController : MonoBehaviour
    {
        [SerializeField] private Slider _slider;
    }
}
