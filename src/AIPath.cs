using UnityEngine;

/// <summary>
/// The waypoint route of the AI and damage trains; it is a TurnPath under the name they use.
/// </summary>
public class AIPath : TurnPath {
}
