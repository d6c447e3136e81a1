/*
 * Button that raises a RiseInputEvent with its inspector-set input on each click; the click
 * listener is added before the event service is resolved.
 */
using Cysharp.Threading.Tasks;
using UnityEngine;
using UnityEngine.SceneManagement;
using BubbleGame.Events;
using UnityEngine.UI;

public class InputTester : MonoBehaviour
{
    [SerializeField] private GameInputs gameInput;
    private IEventService eventService;

    private async void Awake()
    {
        gameObject.GetComponent<Button>().onClick.AddListener(TestInput);
        eventService = await ServiceLocator.GetService<IEventService>();
    }

    private void TestInput()
    {
        eventService.TryInvokeEvent(new RiseInputEvent(gameInput));
    }
}
