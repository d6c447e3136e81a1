using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace BubbleGame.UI
{
    /// <summary>
    /// Sets the game's volume when its slider changes.
    /// </summary>
    public class OptionsMenuController : MonoBehaviour
    {
        [SerializeField] private Slider _slider;

        private void Awake()
        {
            _slider.onValueChanged.AddListener(volume => AudioListener.volume = volume);
        }
    }
}
