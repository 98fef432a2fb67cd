/*
 * Concrete serializable UnityEvent carrying one float, for listeners set in the Inspector.
 */
using System;
using UnityEngine;
using UnityEngine.Events;

[Serializable]
public class UnityEventFloat : UnityEvent<float>
{
}
