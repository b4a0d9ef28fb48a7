/*
 * One mode panel listing its levels. SetShow splits a "|"-separated string of level states, pads
 * or trims it to the mode's level count, and saves the result under the mode name plus "Score",
 * which ItemTheme reads for unlock checks. It then creates one ItemTollGate per level under the
 * scroll content and counts states equal to 1 for an "unlocked/total" label.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ItemTollGateMode : MonoBehaviour
{
    Text labelUnlockCount;
    Text labelName;
    ScrollRect scrollView;
    Transform content;
    TollGateMode config;

    void Awake()
    {
        labelUnlockCount = transform.Find("LabelUnlockCount").GetComponent<Text>();
        labelName = transform.Find("LabelName").GetComponent<Text>();
        scrollView = transform.Find("ScrollView").GetComponent<ScrollRect>();
        content = transform.Find("ScrollView/Content");
    }

    public void SetShow(TollGateMode config,string score)
    {
        this.config = config;
        labelName.text = config.name;
        Object resItem = Resources.Load("Component/ItemTollGate");
        int count = 0;
        string[] scoreStr = score.Split('|');
        int[] states = new int[config.tollGates.Length];
        System.Text.StringBuilder sb = new System.Text.StringBuilder();
        // Example: score "1|0" with three levels gives states {1,0,0}, saved as "1|0|0", and the
        // label "1/3"; entries past the level count are dropped. Each kept entry must parse as an
        // integer.
        for (int i = 0; i < states.Length; i++)
        {
            if (i < scoreStr.Length)
                states[i] = int.Parse(scoreStr[i]);
            else
                states[i] = 0;
            sb.Append(states[i] + "|");
        }
        // Removes the trailing "|" left by the loop.
        sb.Remove(sb.Length - 1, 1);
        PlayerPrefs.SetString(config.name + "Score", sb.ToString());
        for (int i = 0; i < config.tollGates.Length; i++)
        {
            GameObject obj = Instantiate(resItem) as GameObject;
            obj.name = config.tollGates[i].name;
            // SetParent keeps the world scale by default, so the local scale is reset to one to
            // undo any scaling from the parent.
            obj.transform.SetParent(content);
            obj.transform.localScale = Vector3.one;
            ItemTollGate itemTollGate = obj.GetComponent<ItemTollGate>();
            itemTollGate.SetShow(config.tollGates[i], states[i], config.modeType, i);
            if (states[i] == 1)
            {
                count++;
            }
        }
        labelUnlockCount.text = count + "/" + config.tollGates.Length;
    }
}
