/*
 * Plain stand-in for the Unity engine. Its messages (Awake, OnDestroy) are sent by the host's part.
 */
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine;

public class Component
{
    public GameObject gameObject;
}

public class MonoBehaviour : Component
{
}

public class Transform : Component
{
    internal readonly List<Transform> Children = new List<Transform>();

    public void SetParent(Transform parent) => parent.Children.Add(this);
}

public class GameObject
{
    private readonly List<Component> _components = new List<Component>();
    private bool _active = true;

    public GameObject(string name) => transform = AddComponent<Transform>();

    public Transform transform { get; }

    public T AddComponent<T>() where T : Component, new()
    {
        var component = new T { gameObject = this };
        _components.Add(component);
        return component;
    }

    public void SetActive(bool value) => _active = value;

    // An inactive object, with all below it, is skipped unless includeInactive is set.
    public T[] GetComponentsInChildren<T>(bool includeInactive) => !_active && !includeInactive ? new T[0]
        : _components.OfType<T>().Concat(transform.Children.SelectMany(child => child.gameObject.GetComponentsInChildren<T>(includeInactive))).ToArray();
}
