using UnityEngine;

/// <summary>
/// The game's touch input on the board; the game only switches it on and off through enabled.
/// </summary>
public class TouchEvent : MonoBehaviour
{
}
