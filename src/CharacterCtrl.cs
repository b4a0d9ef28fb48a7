/*
 * Swaps in the player's character model. LoadCharacter clears old children except the two particle
 * objects, then picks the saved character if it is bought or free. It loads that prefab under the
 * Character object and scales it by theme. It then enables the matching cube or castle controller,
 * registers it on GameManager and hands it the model's Animator.
 */
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

public class CharacterCtrl : MonoBehaviour {
    public Transform characterContent;

    void Awake () {
        // Found by name once, so LoadCharacter needs an object named Character in the scene.
        characterContent = GameObject.Find("Character").transform;
    }

    public void LoadCharacter () {
        //load当前角色
        if (characterContent.childCount > 0) {
            // Unity's Destroy is deferred until the end of the frame, so children stay in place
            // during the loop and the indices remain valid.
            for (var i = 0; i < characterContent.childCount; i++) {
                GameObject go = characterContent.GetChild(i).gameObject;
                if (go.name != "Particle1" && go.name != "Particle2") {
                    Destroy(go);
                }
            }
        }
        var characterType = FileData.GetCharacterType();
        var validData = new List<Character>();
        var validId = new List<int>();
        // A character is selectable if it has been bought or its unlockType is 0.
        for (var i = 0; i < ConfigData.characters.Length; i++) {
            if (FileData.hasBuyRole(ConfigData.characters[i].clientId.ToString()) ||
                ConfigData.characters[i].unlockType == 0) {
                validData.Add(ConfigData.characters[i]);
                validId.Add(ConfigData.characters[i].clientId);
            }
        }
        // Falls back to the first selectable character when none is saved (0) or the saved one is
        // not selectable. This throws if validData is empty.
        if (characterType == 0 || !validId.Contains(characterType))
            characterType = validData[0].clientId;

        Object prefab = Resources.Load("Prefab/Character/Character" + characterType);
        GameObject character = Instantiate(prefab) as GameObject;
        character.transform.SetParent(characterContent);

        //设置背景类型的角色大小
        var selectTheme = FileData.GetSelectTheme();
        ManagerDebug.Log("当前Theme ：" + selectTheme);
        var roleScale = 1f;
        // Theme 0 gives scale 1.3, theme 1 gives 1.6 and theme 2 gives 2, while any other theme
        // keeps 1.
        if (selectTheme == 0) {
            roleScale = 1.3f;
        } else if (selectTheme == 1) {
            roleScale = 1.6f;
        } else if (selectTheme == 2) {
            roleScale = 2f;
        }
        character.transform.localScale = Vector3.one * roleScale;

        character.transform.localPosition = Vector3.zero;
        character.transform.rotation = Quaternion.Euler(Vector3.zero);
        // Themes 1 and 2 use the cube controller and theme 0 the castle one. Other themes leave
        // iCharacterCtrl as it was.
        if (selectTheme == 2 || selectTheme == 1) {
            characterContent.GetComponent<CharacterCtrlCube>().enabled = true;
            characterContent.GetComponent<CharacterCtrlCastle>().enabled = false;
            GameManager.GetSingleton().iCharacterCtrl = characterContent.GetComponent<CharacterCtrlCube>();
        } else if (selectTheme == 0) {
            characterContent.GetComponent<CharacterCtrlCube>().enabled = false;
            characterContent.GetComponent<CharacterCtrlCastle>().enabled = true;
            GameManager.GetSingleton().iCharacterCtrl = characterContent.GetComponent<CharacterCtrlCastle>();
        }
        // The Animator is read from the first child of characterContent's first child.
        GameManager.GetSingleton().iCharacterCtrl.SetAnim(characterContent.GetChild(0).GetChild(0).GetComponent<Animator>());
    }
}
