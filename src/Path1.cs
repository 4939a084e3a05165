using UnityEngine;

/// <summary>
/// The main waypoint route; it is a TurnPath under the name the movers use.
/// </summary>
public class Path1 : TurnPath {
}
