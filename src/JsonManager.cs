/*
 * Declares a class with no members, so it holds no state or behavior.
 */
using LitJson;
using UnityEngine;

public class JsonManager
{

}
