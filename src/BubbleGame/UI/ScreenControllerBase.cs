using UnityEngine;

namespace BubbleGame.UI
{
    /// <summary>
    /// Base of the screen controllers.
    /// </summary>
    public abstract class ScreenControllerBase : MonoBehaviour
    {
    }
}
