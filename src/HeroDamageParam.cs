/*
 * Holds a single inspector-editable damage value, 5 by default.
 */
using UnityEngine;

public class HeroDamageParam : MonoBehaviour
{
    public float kDamage = 5.0f;
}
