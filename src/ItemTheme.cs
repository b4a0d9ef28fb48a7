/*
 * One character card in the theme popup. SetShow decides from a Character config whether the card
 * is unlocked, by comparing a saved counter with unlockNum, checking a level state or checking a
 * purchase, and shows the price panel when it is locked. SetSelect then swaps the background to
 * show whether the card is selected. Clicking an unlocked card selects it, or closes the popup if
 * it is already selected, then writes "0" under its clientId key before the main hall rechecks its
 * role point. Clicking a locked card opens the purchase popup, so the handler needs SetShow to
 * have set config first.
 */
using UnityEngine;
using UnityEngine.UI;

public class ItemTheme : MonoBehaviour
{
    Image imageBg;
    GameObject imageSelect;
    GameObject desc;
    Image imageCharacter;
    Transform objUnlock;
    Character config;
    bool isUnlock;
    int index;

    Text textInUse;
    Text textDesc;
    Text textBuy;
    void Awake()
    {
        imageBg = gameObject.GetComponent<Image>();
        imageSelect = transform.Find("ImageSelect").gameObject;
        imageCharacter = transform.Find("ImageMask/ImageCharacter").GetComponent<Image>();
        objUnlock = transform.Find("Unlock");
        desc = transform.Find("desc").gameObject;
        imageSelect.SetActive(false);
        textInUse = transform.Find("ImageSelect").GetComponent<Text>();
        textDesc = transform.Find("desc").GetComponent<Text>();
        textBuy = transform.Find("Unlock/Button/Text").GetComponent<Text>();
        transform.GetComponent<Button>().onClick.AddListener(() =>
          {
              SoundController.GetSingleton().StartPlay("Sound/btnclick", false);
              if (isUnlock)
              {
                  if (UIManagerMain.GetSingleton().popupTheme.characterType != config.clientId)
                      UIManagerMain.GetSingleton().popupTheme.ChangeSelect(config.clientId);
                  else
                      UIManagerMain.GetSingleton().popupTheme.HideView();
                  PlayerPrefs.SetString(config.clientId.ToString(), "0");
                  UIManagerMain.GetSingleton().mainHall.CheckRolePoint();
              }
              else
                  UIManagerMain.GetSingleton().popupUnlock.ToBuyRole(config, config.clientId);
          }
          
          );
        InitLanguage();
    }

    public bool SetShow(Character character, int index)
    {
        ManagerDebug.Log("Set Show : " + character.clientId + "    " + index);
        this.index = index;
        config = character;
        imageCharacter.sprite = Resources.Load<Sprite>("UI/Character/Character" + config.clientId);
        imageCharacter.gameObject.SetActive(true);
        // Type 0 is always unlocked. Types 1 to 4 compare a PlayerPrefs counter, which reads 0 if
        // it was never saved, against unlockNum: an unlockNum of 500 with a normalMileScore of 480
        // stays locked. Any other type leaves isUnlock at its value from the previous call.
        switch (config.unlockType)
        {
            case 0:
                isUnlock = true;
                break;
            case 1:
                if (PlayerPrefs.GetInt("normalMileScore") >= config.unlockNum)
                {
                    isUnlock = true;
                }
                else
                {
                    isUnlock = false;
                }
                break;
            case 2:
                int scoreCount = PlayerPrefs.GetInt("scoreCount");
                if (scoreCount >= config.unlockNum)
                {
                    isUnlock = true;
                }
                else
                {
                    isUnlock = false;
                }
                break;
            case 3:
                int perfectCount = PlayerPrefs.GetInt("perfectCount");
                if (perfectCount >= config.unlockNum)
                {
                    isUnlock = true;
                }
                else
                {
                    isUnlock = false;
                }
                break;
            case 4:
                int perfectJumpCount = PlayerPrefs.GetInt("perfectJumpCount");
                if (perfectJumpCount >= config.unlockNum)
                {
                    isUnlock = true;
                }
                else
                {
                    isUnlock = false;
                }
                break;
            case 5:
                isUnlock = false;
                string name = string.Empty;
                // Finds the first mode whose modeType matches the character's gameType so that the
                // mode's saved level states can be read by name.
                for (int i = 0; i < ConfigData.tollGateModes.Length; i++)
                {
                    if (ConfigData.tollGateModes[i].modeType == config.gameType)
                    {
                        name = ConfigData.tollGateModes[i].name;
                        break;
                    }
                }
                if (name != string.Empty)
                {
                    // Reads the "|"-separated level states that ItemTollGateMode saves under the
                    // mode name plus "Score"; unlockNum is the 1-based level index and a "1" there
                    // unlocks. A key never saved reads as one empty state.
                    string tollGateCheck = PlayerPrefs.GetString(name + "Score");
                    string[] states = tollGateCheck.Split('|');
                    // If the index is out of range or the state is not 1, the card stays locked.
                    if (config.unlockNum <= states.Length)
                    {
                        if (states[config.unlockNum - 1] == "1")
                        {
                            isUnlock = true;
                        }
                    }
                }
                else
                {
                    isUnlock = false;
                }
                break;
            case 6:
                // Type 6 depends only on whether the role has been bought, keyed by clientId as a
                // string.
                isUnlock = FileData.hasBuyRole(character.clientId + "");
                break;
        }
        if (isUnlock)
        {
            objUnlock.gameObject.SetActive(false);
        }
        else
        {
            // Only locked cards get a background here; unlocked cards keep theirs until SetSelect
            // runs. The price text shows unlockNum whatever the unlock type is.
            imageBg.sprite = Resources.Load<Sprite>("UI/choose3");
            objUnlock.gameObject.SetActive(true);
            objUnlock.transform.Find("TextPrice").GetComponent<Text>().text = config.unlockNum + "";
        }
        // Both overlays are reset, so the caller must call SetSelect afterwards to mark the
        // current choice.
        desc.SetActive(false);
        imageSelect.SetActive(false);
        ManagerDebug.Log("IS UNLOCK : " + isUnlock);
        // The unlock state is also returned so the caller can act on it.
        return isUnlock;
    }

    public void SetSelect(bool isSelect)
    {
        if (isSelect)
        {
            imageBg.sprite = Resources.Load<Sprite>("UI/choose1");
            imageSelect.SetActive(true);
        }
        else
        {
            // A locked card goes back to the locked background that SetShow gave it.
            if (isUnlock)
            {
                imageBg.sprite = Resources.Load<Sprite>("UI/choose2");
                imageSelect.SetActive(false);
            }
            else
            {
                imageBg.sprite = Resources.Load<Sprite>("UI/choose3");
                imageSelect.SetActive(false);
            }
        }
    }

    public Character GetCharacterInfo()
    {
        // Returns the config from the last SetShow, or null before SetShow has run.
        return config;
    }

    private void InitLanguage()
    {
        textInUse.text = ConfigData.language.wordInUse;
        textDesc.text = ConfigData.language.wordComing;
        textBuy.text = ConfigData.language.unlockBuyBtn;
    }
}
