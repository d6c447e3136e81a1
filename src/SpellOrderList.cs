/*
 * Queues inputs as a visible list and replays them on EXECUTE_POTION. Each RiseInputEvent adds a
 * row and an entry until the level's MaxBubbles is reached. EXECUTE_POTION calls
 * PlayerController.PerformInput for each entry 500 ms apart, then destroys the rows and empties
 * both lists.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading.Tasks;
using BubbleGame.Events;
using BubbleGame.Levels;
using BubbleGame.Player;
using Cysharp.Threading.Tasks;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Debug = UnityEngine.Debug;

public class SpellOrderList : MonoBehaviour
{
    [SerializeField] private GameObject _orderPrefab;
    [SerializeField] private LevelData _levelData;
    
    /// <summary>
    /// Parallel lists: entry i of each belongs to the same input, and ClearOrderLists empties both
    /// together.
    /// </summary>
    private List<GameObject> _orderTextList = new List<GameObject>();
    private List<RiseInputEvent> _orderList = new List<RiseInputEvent>();

    private IEventService _eventService;
    private PlayerController _playerController;
    private bool _isExecuting;

    private async void Start()
    {
        _eventService = await ServiceLocator.GetService<IEventService>();

        _eventService.AddListener<RiseInputEvent> (PerformInput, this.GetHashCode());

        // The player is called directly rather than through an event, so replayed inputs are not
        // queued again.
        _playerController = FindAnyObjectByType<PlayerController>();
    }

    private void PerformInput(RiseInputEvent inputEvent)
    {
        // Nothing is queued or run while the queue runs, so the running list stays as it is.
        if (_isExecuting)
        {
            return;
        }

        if (inputEvent.Input == GameInputs.EXECUTE_POTION)
        {
            ExecuteOrders();
            
            return;
        }

        // Example: with MaxBubbles 3, a fourth input is dropped until the queue has run.
        if (_orderList.Count >= _levelData.MaxBubbles)
        {
            return;
        }
        
        GameObject inputText = Instantiate(_orderPrefab, transform);
        
        TMP_Text inputTextObject = inputText.GetComponentInChildren<TMP_Text>();

        inputTextObject.text = $"{inputEvent.Input}";

        _orderTextList.Add(inputTextObject.gameObject);

        _orderList.Add(inputEvent);
    }

    private async void ExecuteOrders()
    {
        _isExecuting = true;
        foreach (RiseInputEvent order in _orderList)
        {
            _playerController.PerformInput(order);
            
            // Each order gets 500 ms before the next one is sent.
            await Task.Delay(500);
        }
        
        ClearOrderLists();
        _isExecuting = false;
    }

    private void ClearOrderLists()
    {
        foreach (GameObject orderText in _orderTextList)
        {
            // Destroys the text's parent, which is the instance root when the text is its direct
            // child, so the whole row goes.
            Destroy(orderText.transform.parent.gameObject);
        }
        
        _orderTextList.Clear();
        _orderList.Clear();
    }
}
