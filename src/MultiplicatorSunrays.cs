/*
 * An empty component: it holds no fields and runs no code.
 */
using UnityEngine;

public class MultiplicatorSunrays : MonoBehaviour
{
}
