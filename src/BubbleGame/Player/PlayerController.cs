/*
 * Turns each RiseInputEvent into a move or a skill. Start resolves the event service, registers
 * PerformInput, reads the starting cell and hooks both components' finish callbacks to
 * AskAnotherInput, which raises OnFinishInputEvent with the current cell.
 */
using System;
using BubbleGame.Events;
using Cysharp.Threading.Tasks;
using UnityEngine;

namespace BubbleGame.Player
{
    public class PlayerController : MonoBehaviour
    {
        [SerializeField] private PlayerMovementComponent _movementComponent;
        [SerializeField] private PlayerSkillsComponent _skillsComponent;
        [SerializeField] private PlayerSoundComponent _soundComponent;
        
        private IEventService _eventService;

        private async void Start()
        {
            _eventService = await ServiceLocator.GetService<IEventService>();

            _eventService.AddListener<RiseInputEvent>(PerformInput, this.GetHashCode());
            
            _movementComponent.Initialize();

            _movementComponent.OnEndMove = AskAnotherInput;
            
            _skillsComponent.OnFinishSkill = AskAnotherInput;
        }

        public void PerformInput(RiseInputEvent inputEvent)
        {
            // Movement wins: a skill is tried only when the input is not a move or its target cell
            // has no tile, and a sound plays only when one of them acts.
            if (_movementComponent.CanMove(inputEvent.Input))
            {
                _soundComponent.PlaySound(inputEvent.Input);
                _movementComponent.Move();    
            }
            else if (_skillsComponent.TrySkill(inputEvent.Input))
            {
                _soundComponent.PlaySound(inputEvent.Input);
            }
        }

        private void AskAnotherInput()
        {
            // Move updates its cell before calling back, so the cell sent is the one just reached;
            // after a skill the cell is unchanged.
            _eventService.TryInvokeEvent(new OnFinishInputEvent(_movementComponent.GridPosition));
        }
        
    }
}
