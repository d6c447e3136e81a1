/*
 * Main menu buttons: Awake wires play, options and quit, and OnDestroy removes every listener from
 * the three buttons. Play loads the scene named GameScene, options shows its panel, and quit calls
 * Application.Quit, which has no effect in the editor.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace BubbleGame.UI
{
    public class MainMenuScreenController : ScreenControllerBase
    {
        [SerializeField] private Button _playButton;
        [SerializeField] private Button _optionsButton;
        [SerializeField] private Button _exitButton;
        [SerializeField] private GameObject _optionsMenu;

        private void Awake()
        {
            _playButton.onClick.AddListener(GoToGameScene);
            _optionsButton.onClick.AddListener(OpenOptionsMenu);
            _exitButton.onClick.AddListener(QuitGame);
        }


        private void GoToGameScene()
        {
            SceneManager.LoadScene("GameScene");
        }

        private void OpenOptionsMenu()
        {
            _optionsMenu.SetActive(true);
        }

        private void QuitGame()
        {
            Application.Quit();
        }

        private void OnDestroy()
        {
            // RemoveAllListeners also drops any listener added to these buttons elsewhere.
            _playButton.onClick.RemoveAllListeners();
            _optionsButton.onClick.RemoveAllListeners();
            _exitButton.onClick.RemoveAllListeners();
        }
    }
}
