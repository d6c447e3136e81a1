/*
 * Ends a level when the player finishes an action on a cell of this object's Tilemap. Start gets
 * this Tilemap, resolves the event service and listens for OnFinishInputEvent. Each event's cell
 * is looked up on the exit tilemap, and a hit either loads the next level's scene or, at the last
 * level, shows the menu.
 */
using System;
using BubbleGame.Events;
using Unity.IO.LowLevel.Unsafe;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Tilemaps;

namespace BubbleGame.Levels
{
    public class LevelExit : MonoBehaviour
    {
        [SerializeField] private LevelData _levelData;
        [SerializeField] private GameObject _menu;
        private Tilemap _exitTilemap;

        private IEventService _eventService;
    
        private async void Start()
        {
            _exitTilemap = GetComponent<Tilemap>();
        
            _eventService = await ServiceLocator.GetService<IEventService>();
        
            _eventService.AddListener<OnFinishInputEvent>(CheckExitReached, this.GetHashCode());
        }

        private void CheckExitReached(OnFinishInputEvent inputEvent)
        {
            if (_exitTilemap.HasTile(inputEvent.position))
            {
                NextLevel(_levelData.NextLevel);
            }
        }


        private void NextLevel(LevelData nextLevel)
        {
            // A null next level marks the last one: no scene loads and the menu object is
            // activated instead.
            if (nextLevel != null)
            {
                SceneManager.LoadScene(nextLevel.SceneName);
                return;
            }
            
            _menu.SetActive(true);
            
            
        }
    }
}
