/*
 * A single shared event dispatcher, reached through EventSingleton's lazily created Instance.
 */
using UnityEngine;


public class EventManager : EventSingleton<EventManager>
{
}
