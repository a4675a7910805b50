/*
 * Holds one public float speed, 10 by default, which can be set in the Inspector.
 */
using UnityEngine;

public class UI_BaozaController : MonoBehaviour
{
    public float speed = 10;
}
