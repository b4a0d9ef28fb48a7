/*
 * Holds one character's config, parsed from a string-keyed dictionary by calling ToString and
 * int.Parse on each of its four values.
 */
using System.Collections.Generic;
using UnityEngine;

public class Character {
    public int clientId;
    public int unlockType;
    public int unlockNum;
    public int gameType;

    /// <summary>
    /// A missing key or a non-integer value throws, so no partial Character is returned.
    /// </summary>
    public Character(Dictionary<string, object> args) {
        clientId = int.Parse(args["clientId"].ToString());
        unlockType = int.Parse(args["unlockType"].ToString());
        unlockNum = int.Parse(args["unlockNum"].ToString());
        gameType = int.Parse(args["gameType"].ToString());
    }
}
