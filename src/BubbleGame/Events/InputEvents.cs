/*
 * Defines the player input codes and an event that carries one of them; EXECUTE_POTION is fixed at
 * 20, apart from the others.
 */
using UnityEngine;

public enum GameInputs
{
    MOVE_RIGHT,
    MOVE_LEFT,
    MOVE_UP,
    MOVE_DOWN,
    CAST_FIRE,
    EXECUTE_POTION = 20
}

namespace BubbleGame.Events
{
    public class RiseInputEvent : GameEventBase
    {
        public GameInputs Input;

        public RiseInputEvent(GameInputs input)
        {
            Input = input;
        }
    }
}
