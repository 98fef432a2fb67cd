/*
 * Concrete serializable UnityEvent passing one GameObject, for listeners set in the Inspector.
 */
using System;
using UnityEngine;
using UnityEngine.Events;

[Serializable]
public class UnityEventGameObject : UnityEvent<GameObject>
{
}
