/*
 * Concrete serializable UnityEvent carrying one bool, for listeners set in the Inspector.
 */
using System;
using UnityEngine;
using UnityEngine.Events;

[Serializable]
public class UnityEventBool : UnityEvent<bool>
{
}
