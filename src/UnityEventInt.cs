/*
 * Concrete serializable UnityEvent carrying one int, for listeners set in the Inspector.
 */
using System;
using UnityEngine;
using UnityEngine.Events;

[Serializable]
public class UnityEventInt : UnityEvent<int>
{
}
