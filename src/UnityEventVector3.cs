/*
 * Concrete serializable UnityEvent carrying one Vector3, for listeners set in the Inspector.
 */
using System;
using UnityEngine;
using UnityEngine.Events;

[Serializable]
public class UnityEventVector3 : UnityEvent<Vector3>
{
}
