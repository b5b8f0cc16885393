/*
 * MonoBehaviour with empty Start and Update, so it runs no logic.
 */
using UnityEngine;

public class animationguide : MonoBehaviour
{
    void Start()
    {
    }

    void Update()
    {
    }
}
