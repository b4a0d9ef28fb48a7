/*
 * Slides a cube along its local x axis frame by frame in a coroutine, at a speed derived from the
 * given time. Move starts the coroutine and keeps its handle so Stop can halt it. MoveCube stores
 * its arguments first, so Restart can launch the same motion again from wherever the cube now
 * sits. Motion ends when the cube reaches its end point or the game's isStartGame flag turns
 * false.
 */
using UnityEngine;
using System.Collections;

public class CubeObj : MonoBehaviour {

    private Coroutine moveCoroutine;
    private int _gameType;
    private int _direction;
    private float _time;


    public void Move(int gameType, int direction, float time) {
        moveCoroutine = StartCoroutine(MoveCube(gameType, direction, time));
    }

    public void Stop() {
        // The null check covers Stop being called before Move has ever run.
        if (moveCoroutine != null)
            StopCoroutine(moveCoroutine);
    }

    /// <summary>
    /// Position is not reset, so a restarted cube carries on from where it stopped; a cube already
    /// at its end point leaves the loop at once.
    /// </summary>
    public void Restart() {
        this.Move(_gameType,_direction,_time);
        ManagerDebug.Log("Restart cube! ");
    }

    IEnumerator MoveCube(int gameType, int direction, float time) {
        _gameType = gameType;
        _direction = direction;
        _time = time;
        if (gameType == 1) {
			// Speed is in units per second: a time of 2 gives 3.5, so each frame moves 3.5 ×
			// deltaTime.
			float speed = 7 / time;

            float moveRange = 6;
            if (direction <= 0) {
                while (transform.localPosition.x < moveRange && GameManager.GetSingleton().game.isStartGame) {
                    // Clamp stops a frame's overshoot from carrying the cube past ±6.
                    transform.localPosition = new Vector3(Mathf.Clamp(transform.localPosition.x + Time.deltaTime * speed, -moveRange, moveRange), transform.localPosition.y, transform.localPosition.z);
                    yield return null;
                }
            }
            else{
                while (transform.localPosition.x > -moveRange && GameManager.GetSingleton().game != null && GameManager.GetSingleton().game.isStartGame) {
                    transform.localPosition = new Vector3(Mathf.Clamp(transform.localPosition.x - Time.deltaTime * speed, -moveRange, moveRange), transform.localPosition.y, transform.localPosition.z);
                    yield return null;
                }
            }
        }
        else {
			// Other game types move at half the speed and stop at x = 0: with time 1, a cube
			// starting at -6 arrives after about 1.7 seconds.
			float speed = 3.5f / time;

            float moveRange = 6;
            if (direction <= 0) {
                while (transform.localPosition.x < 0 && GameManager.GetSingleton().game.isStartGame) {
					transform.localPosition = new Vector3(Mathf.Clamp(transform.localPosition.x + Time.deltaTime * speed, -moveRange, 0), transform.localPosition.y, transform.localPosition.z);
                    yield return null;
                }
            }
            else {
                while (transform.localPosition.x > 0 && GameManager.GetSingleton().game != null && GameManager.GetSingleton().game.isStartGame) {
					transform.localPosition = new Vector3(Mathf.Clamp(transform.localPosition.x - Time.deltaTime * speed, 0, moveRange), transform.localPosition.y, transform.localPosition.z);
                    yield return null;
                }
            }
        }
    }
}
