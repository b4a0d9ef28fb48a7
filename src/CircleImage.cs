using UnityEngine.UI;

/// <summary>
/// The player's own head in the rank, drawn as a circle.
/// </summary>
public class CircleImage : Image
{
}
