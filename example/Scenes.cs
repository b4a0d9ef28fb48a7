// The two scenes as a scene file would hold them: the root objects with their scripts, the inspector
// fields no script looks up, PopupCommon's two button handlers and the objects that start hidden.
// The scripts find or add the rest.
using UnityEngine;
using UnityEngine.UI;

public static class Scenes
{
    public static void Register()
    {
        Engine.RegisterScene("start", BuildStart);
        Engine.RegisterScene("main", BuildMain);
    }

    static GameObject Child(GameObject parent, string name)
    {
        return parent.transform.Find(name).gameObject;
    }

    static void BuildStart()
    {
        var root = new GameObject("GameObject");
        root.AddComponent<SDKCallback>();
        root.AddComponent<ConfigLoader>();

        GameObject commonObject = Child(root, "PopupCommon");
        var common = commonObject.AddComponent<PopupCommon>();
        common.contentTF = Child(commonObject, "Content");
        common.btn1 = Child(commonObject, "BtnSure");
        common.btn2 = Child(commonObject, "BtnCancel");
        common.bg = Child(commonObject, "Bg");
        common.notice = Child(commonObject, "Notice");
        common.btn1.GetComponent<Button>().onClick.AddListener(common.CallHandler);
        common.btn2.GetComponent<Button>().onClick.AddListener(common.HideView);

        var wait = Child(root, "PopupWait").AddComponent<PopupWait>();
        wait.arrSprite = new Sprite[8];
        for (int i = 0; i < wait.arrSprite.Length; i++)
            wait.arrSprite[i] = Sprite.Create(new Texture2D(64, 64), new Rect(0, 0, 64, 64), new Vector2(0.5f, 0.5f));

        new GameObject("Reporter");
        new GameObject("Music").AddComponent<MusicController>();
        new GameObject("Sound").AddComponent<SoundController>();
        for (int i = 1; i <= 5; i++) new GameObject("OtherSound" + i).AddComponent<AudioSource>();

        var canvas = new GameObject("Canvas");
        canvas.AddComponent<UIManagerStart>().startImage = Child(canvas, "StartImage").GetComponent<Image>();
    }

    static void BuildMain()
    {
        var canvas = new GameObject("Canvas");
        canvas.AddComponent<UIManagerMain>();
        // The shop's red dot starts hidden: the scripts only ever show it, when a sale is on.
        canvas.transform.Find("BottomMenu/BtnShop/Point").gameObject.SetActive(false);
        // The friends' head slots start hidden: LineCtrl shows and fills them, ahead of the player
        // (the first with the friend's score) and on the line near that score.
        Transform lineCanvas = new GameObject("LineCanvas").transform;
        for (int i = 1; i <= 3; i++)
        {
            foreach (string slots in new[] { "PreShow/Head", "MileLine/Content/Head" })
            {
                Transform slot = lineCanvas.Find(slots + i);
                slot.Find("Image/Head").gameObject.AddComponent<Image>();
                slot.gameObject.SetActive(false);
            }
        }
        lineCanvas.Find("PreShow/Head1/Score").gameObject.AddComponent<Text>();
        new GameObject("GameManager").AddComponent<GameManager>();
        new GameObject("Net").AddComponent<Net>();
        new GameObject("CameraScreenShoot").AddComponent<ScreenShoot>();
        var camera = new GameObject("Main Camera");
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
    }
}
