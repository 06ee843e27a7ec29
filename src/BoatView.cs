/*
 * An empty MonoBehaviour component with no fields or methods.
 */
using Acme.Helpers;
using UnityEngine;

public class BoatView : MonoBehaviour
{
}
