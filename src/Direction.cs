/*
 * Marker on trigger colliders; CatController copies its IsDown value into its lane flag.
 */
using UnityEngine;

public class Direction : MonoBehaviour
{
    [SerializeField]
    public bool IsDown;
}
