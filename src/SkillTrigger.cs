/*
 * Button that raises a RiseInputEvent with Trigger on each click; SpellsGameController sets
 * Trigger on each instance it creates.
 */
using Cysharp.Threading.Tasks;
using UnityEngine;
using BubbleGame.Events;
using UnityEngine.UI;

public class SkillTrigger : MonoBehaviour
{
    public GameInputs Trigger;

    private IEventService eventService;

    private async void Awake()
    {
        gameObject.GetComponent<Button>().onClick.AddListener(TriggerSkill);
        eventService = await ServiceLocator.GetService<IEventService>();
    }

    private void TriggerSkill()
    {
        eventService.TryInvokeEvent(new RiseInputEvent(Trigger));
    }
}
