/*
 * Concrete serializable UnityEvent carrying one Vector2, for listeners set in the Inspector.
 */
using System;
using UnityEngine;
using UnityEngine.Events;

[Serializable]
public class UnityEventVector2 : UnityEvent<Vector2>
{
}
