using System;
using System.Runtime.CompilerServices;
using Unity.Mathematics;
using UnityEngine;
using UnityEngine.Serialization;
using Random = UnityEngine.Random;

public class CoastScript : MonoBehaviour
{
    public GameObject[] CoastObjects;
}
