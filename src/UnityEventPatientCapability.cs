/*
 * Serializable UnityEvent passing a dictionary that maps int keys to float values.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

[Serializable]
public class UnityEventPatientCapability : UnityEvent<Dictionary<int, float>>
{
}
