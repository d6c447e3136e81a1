/*
 * Event that carries a grid cell; PlayerController raises it with the player's cell after each
 * move or skill.
 */
using UnityEngine;

namespace BubbleGame.Events
{
    public class OnFinishInputEvent : GameEventBase
    {
        public Vector3Int position;

        public OnFinishInputEvent(Vector3Int newPosition) 
        {
            position = newPosition;
        }
        
    }
}
