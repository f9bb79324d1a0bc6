using UnityEngine;

public interface IPeople
{
    GameObject gameObject { get; }
}
