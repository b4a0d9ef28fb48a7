/*
 * Tweens the camera with DOTween between fixed framings: a per-theme intro, a start pose, a climb
 * that follows the stack height, an end pull-back scaled by score, and a win shot. Each
 * MoveToNewPos variant also passes the new height to SkyCtrl.SetSky. The end and win moves run
 * their optional callback when the tween completes.
 */
using DG.Tweening;
using UnityEngine;
using System;

public class CameraCtrl : MonoBehaviour {

    private float dis = -11f;
    private float castleDis = -9;
    private float disMountain = -8;
    /// <summary>
    /// Starts at -1 so the first InitAnim call always runs, while repeat calls with the same theme
    /// do nothing.
    /// </summary>
    private int lastTheme = -1;
    public void InitAnim(int theme) {
        if (theme == lastTheme) return;
        lastTheme = theme;
        ManagerDebug.Log("THEME  : " + theme);
        float v = -4.0f;
        float h = 1f;
        if (theme != 0) { 
            v = -4.5f;
            h = 1.2f;
        }
        // Snaps back to the far start point before tweening in, so the intro always plays from the
        // same spot.
        transform.position = new Vector3(0, 1, dis);
        transform.DOMove(new Vector3(0, h, v), .8f);
    }

    public void StartGameAnim() {
        transform.DOMove(new Vector3(0, 2, dis), .8f);
    }

    public void StartGameAnimCastle() {
        transform.DOMove(new Vector3(0,2,castleDis), .8f);
    }

    //失去角色到下一个台阶的镜头控制
    public void MoveToNewPos(int score,float time) {
        // Each point of score adds 0.7 to the height: score 10 gives y = 1.5 + 7 = 8.5.
        var vs = new Vector3(0, 1.5f + score * 0.7f, dis);
        transform.DOMove(vs, time);
        SkyCtrl.SetSky(vs.y);
    }

    public void MoveToNewPosByCubeCount(float time) {
        var vs = new Vector3(0, 1.5f + GameManager.GetSingleton().game.GetCubeCount() * 0.7f, dis);
        transform.DOMove(vs, time);
        SkyCtrl.SetSky(vs.y);
    }

    public void MoveToNewPosCastleMode(int score,float time) {
        var vs = new Vector3(0, 2 +  score*1.5f, castleDis);
        transform.DOMove(vs, time);
        SkyCtrl.SetSky(vs.y);
    }

    public void MoveToEndPos(int score, Action callback) {
        // Duration starts at 2 s and adds 0.3 s per point, capped at 4 s: score 6 takes 3.8 s, and
        // score 7 or more takes 4 s.
        var time = Mathf.Clamp(score * 0.3f+2f,0,4f) ;
        // Pulls back 0.9 per point: score 10 gives y = 6 and z = -13.5.
        var vs = new Vector3(0, 2 + score * 0.4f, -4.5f - score * 0.9f);
        transform.DOMove(vs, time).OnComplete(() => {if (callback != null) callback(); });
    }

    public void MoveToEndPosCastle(int score, Action callback) {
        var time = Mathf.Clamp(score * 0.3f+2f, 0, 4f);
        var distance = -4.5f - score * 0.9f;
        // z is held between -10 and -9: score 0 gives -4.5, clamped to -9, and score 10 gives
        // -13.5, clamped to -10.
        var vs = new Vector3(0, 2 + score * 1.5f, Mathf.Clamp(distance, -10f, -9f));
        transform.DOMove(vs, time).OnComplete(() => { if (callback != null) callback(); });
    }

    //达到多少高度做镜头的动画控制
    public void MoveToWinPos(int score, Action callback) {
        transform.DOMove(new Vector3(0,1f+score*.7f,-3), 4).OnComplete(() => { if (callback != null) callback(); });
    }
}
