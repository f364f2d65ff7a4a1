/*
 * Empty marker component that Bundle adds to root scene objects.
 */
using UnityEngine;

public class BundleReapplyShader : MonoBehaviour
{
}
