/*
 * Holds a fixed gamma factor constant and requires a Light on the same object.
 */
using UnityEngine;

[RequireComponent(typeof(Light))]
public class GammaLight : MonoBehaviour
{
    public const float GammaFactor = 0.5f;
}
