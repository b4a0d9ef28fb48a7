// The two scenes as a scene file would hold them: the root objects with their scripts, the inspector
// fields no script looks up, and PopupCommon's two button handlers. The scripts find or add the rest.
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
        new GameObject("GameManager").AddComponent<GameManager>();
        new GameObject("Net").AddComponent<Net>();
        new GameObject("CameraScreenShoot").AddComponent<ScreenShoot>();
        var camera = new GameObject("Main Camera");
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
    }
}
