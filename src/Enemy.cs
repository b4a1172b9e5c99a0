using UnityEngine;

/// <summary>
/// An enemy. Enemies themselves are not among these scripts; the ship's speed limit keeps them by this type.
/// </summary>
public class Enemy : MonoBehaviour
{
}
