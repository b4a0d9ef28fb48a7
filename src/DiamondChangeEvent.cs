/*
 * Holds three string constants naming diamond purchase kinds: role, energy and revive.
 */
using UnityEngine;

using Welrovo.Util;

public class DiamondChangeEvent:MonoBehaviour
{
    public DiamondChangeEvent() { }

    public const string BUY_ROLE = "BUY_ROLE";
    public const string BUY_ENERGY = "BUY_ENERGY";
    public const string BUY_REVIVE = "BUY_REVIVE";
}
