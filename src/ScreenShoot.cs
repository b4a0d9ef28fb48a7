using System.IO;
using UnityEngine;

/// <summary>
/// On "CameraScreenShoot": takes the screen at the end of a round and shows the game-over panel.
/// </summary>
public class ScreenShoot : MonoBehaviour
{
    private Texture2D shot;

    /// <summary>
    /// Saves the screen as a PNG; its path is what the share hands to the SDK.
    /// </summary>
    public void Shoot()
    {
        shot = new Texture2D(Screen.width, Screen.height);
        shot.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
        shot.Apply();
        Global.sharePath = Path.Combine(Application.persistentDataPath, "share.png");
        File.WriteAllBytes(Global.sharePath, shot.EncodeToPNG());
    }

    public void ShowShare()
    {
        Sprite sprite = Sprite.Create(shot, new Rect(0, 0, shot.width, shot.height), new Vector2(0.5f, 0.5f));
        Game game = GameManager.GetSingleton().game;
        UIManagerMain.GetSingleton().popupShare.SetView(sprite, game.CanRevive(), game.RevivePrice());
        UIManagerMain.GetSingleton().popupShare.ShowView();
    }
}
