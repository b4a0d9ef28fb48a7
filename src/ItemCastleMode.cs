/*
 * Fills one castle-mode panel. It shows the mode name, turns the saved score string into one state
 * per castle, and writes the normalised string back to PlayerPrefs. It then creates an ItemCastle
 * entry for each castle under the scroll content and shows how many are complete.
 */
using UnityEngine;
using UnityEngine.UI;

public class ItemCastleMode : MonoBehaviour
{
    private Text labelUnlockCount;
    private Text labelName;
    private ScrollRect scrollView;
    private Transform content;
    private CastleMode config;
    private void Awake()
    {
        labelUnlockCount = transform.Find("LabelUnlockCount").GetComponent<Text>();
        labelName = transform.Find("LabelName").GetComponent<Text>();
        scrollView = transform.Find("ScrollView").GetComponent<ScrollRect>();
        content = transform.Find("ScrollView/Content");
    }
    public void SetShow(CastleMode config,string score)
    {
        this.config = config;
        labelName.text = config.name;
        Object obj = Resources.Load("Component/ItemCastle");
        int count = 0;
        // score holds integers separated by '|'. Entries beyond the castle count are dropped and
        // missing ones become 0: with 3 castles, "1|0" gives states 1, 0, 0, saves "1|0|0" under
        // the mode name plus "Score", and shows "1/3".
        string[] scoreArray = score.Split('|');
        int[] states = new int[config.castles.Length];
        System.Text.StringBuilder sb = new System.Text.StringBuilder();
        for (int i = 0; i < states.Length; i++)
        {
            if (i < scoreArray.Length)
            {
                states[i] = int.Parse(scoreArray[i]);
            }
            else
            {
                states[i] = 0;
            }
            sb.Append(states[i]+"|");
        }
        // Drops the trailing '|'; this needs at least one castle, because Remove on an empty
        // builder throws.
        sb.Remove(sb.Length - 1, 1);
        PlayerPrefs.SetString(config.name + "Score", sb.ToString());
        for (int i = 0; i < config.castles.Length; i++)
        {
            GameObject go = Object.Instantiate(obj) as GameObject;
            go.name = config.castles[i].name;
            go.transform.SetParent(content);
            go.transform.localScale = Vector3.one;
            ItemCastle itemCastle = go.GetComponent<ItemCastle>();
            itemCastle.SetShow(config.castles[i],states[i], config.modeType,i);
            if (states[i] == 1)
            {
                count++;
            }
        }
        labelUnlockCount.text = count + "/" + config.castles.Length;
    }
}
