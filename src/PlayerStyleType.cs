/*
 * Holds a map style value set on this component.
 */
using UnityEngine;

public class PlayerStyleType : MonoBehaviour {
    public MapStyle CurrentMapStyle;
}
