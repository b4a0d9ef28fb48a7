/*
 * Sends analytics event names through SDK.OnTrackAction when a stage count, a diamond spend or a
 * score matches a fixed threshold. The name prefix comes from the theme index returned by
 * FileData.GetSelectTheme: 0 maps to CASTLE, 1 to ISLAND and 2 to MOUNTAIN. Any other theme sends
 * nothing.
 */
using UnityEngine;
using System;
public class TrackAction : MonoBehaviour
{
    //CASTLE_HIGHSCORE，ISLAND_HIGHSCORE，MOUNTAIN_HIGHSCORE

    //CASTLE_RANK_200，ISLAND_RANK_200，MOUNTAIN_RANK_200

    public static int[] CASTLE_STAGE = new int[] { 0, 1, 5, 10, 20, 30, 50, 100, 150, 200 };
    public static int[] ISLAND_STAGE = new int[] { 0, 1, 5, 10, 20, 30, 50, 100, 150, 200 };
    public static int[] GLACIAL_STAGE = new int[] { 0, 1, 5, 10, 20, 30, 50, 100, 150, 200 };

    public static int[] DIAMOND_SPENT = new int[] { 7, 17, 37, 50, 77, 120, 177, 260, 550 };

    static void TrackActionCastleStage(int stage)
    {
        System.Collections.Generic.List<int> list = new System.Collections.Generic.List<int>(CASTLE_STAGE);
        int index = list.IndexOf(stage);
        // Index 0 holds the value 0, so a stage of 0, or any value not in the array, sends
        // nothing. Stage 50 sits at index 6 and sends CASTLE_STAGE_50.
        if (index > 0)
        {
            SDK.OnTrackAction("CASTLE_STAGE_" + stage);
        }
    }

    static void TrackActionIslandStage(int stage) 
    {
        System.Collections.Generic.List<int> list = new System.Collections.Generic.List<int>(ISLAND_STAGE);
        int index = list.IndexOf(stage);
        if (index > 0)
        {
            SDK.OnTrackAction("ISLAND_STAGE_" + stage);
        }
    }

    static void TrackActionGlacialStage(int stage)
    {
        System.Collections.Generic.List<int> list = new System.Collections.Generic.List<int>(GLACIAL_STAGE);
        int index = list.IndexOf(stage);
        if (index > 0)
        {
            // The glacial table reports under the MOUNTAIN prefix.
            SDK.OnTrackAction("MOUNTAIN_STAGE_" + stage);
        }
    }

    public static void TrackActionStage(int stage) 
    {
        // The stage helpers are private, so this is their only entry point, and the theme decides
        // which table is matched.
        int selectTheme = FileData.GetSelectTheme();
        if (selectTheme == 0)
        {
            TrackActionCastleStage(stage);
        }
        else if (selectTheme == 1)
        {
            TrackActionIslandStage(stage);
        }
        else if (selectTheme == 2)
        {
            TrackActionGlacialStage(stage);
        }
    }

    public static void TrackActionHighScore()
    {
        int selectTheme = FileData.GetSelectTheme();
        if (selectTheme == 0)
        {
            SDK.OnTrackAction("CASTLE_HIGHSCORE");
        }
        else if (selectTheme == 1)
        {
            SDK.OnTrackAction("ISLAND_HIGHSCORE");
        }
        else if (selectTheme == 2)
        {
            SDK.OnTrackAction("MOUNTAIN_HIGHSCORE");
        }
    }

    public static void TrackActionDiamondSpent(int diamond) 
    {
        // Only exact matches send an event: 37 sends DIAMONDS_SPENT_37, while 40 sends nothing.
        // The values in the table are distinct, so at most one event goes out.
        for (int i = 0; i < DIAMOND_SPENT.Length; i++)
        {
            if (DIAMOND_SPENT[i] == diamond)
            {
                SDK.OnTrackAction("DIAMONDS_SPENT_" + DIAMOND_SPENT[i]);
            }
        }
    }

    public static void TrackActionRankUpdate(int score)
    {
        // Any score of 200 or more sends the same RANK_200 event on every call; a score of 250
        // still reports 200.
        int stage = 200;
        if (score < stage)
        {
            return;
        }
        int selectTheme = FileData.GetSelectTheme();
        if (selectTheme == 0)
        {
            SDK.OnTrackAction("CASTLE_RANK_" + stage);
        }
        else if (selectTheme == 1)
        {
            SDK.OnTrackAction("ISLAND_RANK_" + stage);
        }
        else if (selectTheme == 2)
        {
            SDK.OnTrackAction("MOUNTAIN_RANK_" + stage);
        }
    }



};
