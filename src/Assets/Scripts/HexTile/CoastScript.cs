/*
 * Holds an inspector-assigned array of coast objects; it has no behaviour of its own.
 */
using System;
using System.Runtime.CompilerServices;
using UnityEngine;
using Random = UnityEngine.Random;

public class CoastScript : MonoBehaviour
{
    public GameObject[] CoastObjects;
}
