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
        int num = 0;
        string[] scoreArray = score.Split('|');
        int[] array = new int[config.castles.Length];
        System.Text.StringBuilder sb = new System.Text.StringBuilder();
        for (int i = 0; i < array.Length; i++)
        {
            if (i < scoreArray.Length)
            {
                array[i] = int.Parse(scoreArray[i]);
            }
            else
            {
                array[i] = (0);
            }
            sb.Append(array[i]+"|");
        }
        sb.Remove(sb.Length - 1, 1);
        PlayerPrefs.SetString(config.name + "Score", sb.ToString());
        for (int i = 0; i < config.castles.Length; i++)
        {
            GameObject go = Object.Instantiate(obj) as GameObject;
            go.name = config.castles[i].name;
            go.transform.SetParent(content);
            go.transform.localScale = Vector3.one;
            ItemCastle itemTollGate = go.GetComponent<ItemCastle>();
            itemTollGate.SetShow(config.castles[i],array[i], config.modeType,i);
            if (array[i] == 1)
            {
                num++;
            }
        }
        labelUnlockCount.text = num + "/" + config.castles.Length;
        obj = null;
    }
}
