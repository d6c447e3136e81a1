/*
 * Asset describing a level: the scene to load, the cap on queued orders, and the next level, where
 * null ends the chain and LevelExit shows its menu.
 */
using UnityEngine;

namespace BubbleGame.Levels
{
    [CreateAssetMenu(menuName = "Scriptable Objects/Level Data")]
    public class LevelData : ScriptableObject
    {
        [SerializeField] private string _sceneName;
        [SerializeField] private int _maxBubbles;
        [SerializeField] private LevelData _nextLevel;
    

        public string SceneName => _sceneName;

        public int MaxBubbles => _maxBubbles;

        public LevelData NextLevel => _nextLevel;
    }
}
