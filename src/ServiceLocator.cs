using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using BubbleGame.Events;
using Cysharp.Threading.Tasks;
using UnityEngine;

/// <summary>
/// Placed in every level scene: registers the scene's services on Awake and drops them on
/// OnDestroy, so a new scene gets fresh listeners.
/// </summary>
public class ServiceLocator : MonoBehaviour
{
    private static readonly Dictionary<Type, object> _services = new Dictionary<Type, object>();

    private void Awake()
    {
        _services[typeof(IEventService)] = new EventService();
    }

    private void OnDestroy()
    {
        _services.Clear();
    }

    /// <summary>
    /// Waits frame by frame while the service isn't registered; completes at once when it is.
    /// </summary>
    public static async Task<T> GetService<T>()
    {
        object service;
        while (!_services.TryGetValue(typeof(T), out service))
        {
            await UniTask.Yield();
        }
        return (T)service;
    }
}
