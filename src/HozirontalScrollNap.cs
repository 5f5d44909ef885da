/*
 * Empty component; its Start and Update do nothing.
 */
using UnityEngine;

public class HozirontalScrollNap : MonoBehaviour
{

    void Start()
    {

    }

    void Update()
    {

    }
}
