using UnityEngine;

/// <summary>
/// A moving object: its speed and how many frames each move step of its sprite animation lasts.
/// </summary>
public class Entity : MonoBehaviour
{
	public float speed;
	public int moveFrameRate;
}
