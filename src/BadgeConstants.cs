/*
 * Declares an enum that pairs power-up and tile names with fixed integer values; the component
 * itself has no behaviour.
 */
using UnityEngine;

public class BadgeConstants : MonoBehaviour
{
    public enum BadgeConstantsEnum
    {
        PU_APPLE    = 12,
        PU_RAINBOW  = 22,
        PU_FLUTTER  = 32,
        PU_PINKIE   = 43,
        PU_RARITY   = 53,
        PU_TWILIGHT = 73,
        TILE_C_ROW     = 8,
        TILE_C_COLOR   = 9,
        TILE_C_SQUARES = 10
    }
}
