/*
 * Empty component that declares no fields or behaviour.
 */
using UnityEngine;

public class UI_FootballHundun : MonoBehaviour
{
}
