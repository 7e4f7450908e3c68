/*
 * Component with empty Start and Update, adding no behaviour.
 */
using UnityEngine;

public class Bulb : MonoBehaviour
{
    void Start()
    {

    }

    void Update()
    {

    }
}
