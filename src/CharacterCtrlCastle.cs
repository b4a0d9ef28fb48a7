/*
 * Moves the player character for gameType 0. A click or touch starts a scripted jump: the
 * transform follows a curve one physics tick at a time while the Rigidbody stays frozen. Touching
 * a "cubeObj" object while falling scores a point, parents the character to that object and asks
 * GameManager for the next floor. Update also retimes the jump animation states to the configured
 * phase lengths. The character dies when it drifts past x ±3.6, when a jump ends without a
 * landing, or when it touches a "Monster". Each death hands the Rigidbody to physics, pushes it
 * and calls OverGame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class CharacterCtrlCastle : MonoBehaviour,ICharacterCtrl
{

    public Transform characterContent;
    public Animator anim;
    public Rigidbody characterRigidbody;
    public ParticleSystem particle1;
    public ParticleSystem particle2;

    /// <summary>
    /// Input only starts a jump while this is true. StartJump and ReStartJump set it, and EndJump
    /// clears it.
    /// </summary>
    public bool canJump;
    public int gameType;
    /// <summary>
    /// Holds one tenth of the value given to StartJump. For example, 20 becomes a rise of 2 world
    /// units.
    /// </summary>
    public float jumpHigh;
    public float jumpUpTime;
    /// <summary>
    /// Only sets the speed of the stay animation in Update. The movement in JumpAnim has no stay
    /// phase.
    /// </summary>
    public float jumpStayTime;
    public float jumpDownTime;
    /// <summary>
    /// Set on the first step of JumpAnim and cleared when the descent ends or StopJump runs. It
    /// keeps a second jump coroutine from starting.
    /// </summary>
    public bool isJumping;
    /// <summary>
    /// True during the rise. OnCollisionEnter ignores floor contacts while it is set.
    /// </summary>
    public bool isUp;
    public Coroutine jumpCoroutine;
    public Transform lastCube;
    public Transform hitCube;
    /// <summary>
    /// Parent of the floor objects. SetCharacterRightPosition indexes its children by the current
    /// score.
    /// </summary>
    private Transform floorContent;

    void Awake()
    {
        characterContent = GameObject.Find("Character").transform;
        floorContent = GameObject.Find("CastleContent").transform;
        characterRigidbody = gameObject.GetComponent<Rigidbody>();
        particle1 = GameObject.Find("Particle1").GetComponent<ParticleSystem>();
        particle2 = GameObject.Find("Particle2").GetComponent<ParticleSystem>();
    }

    public void SetAnim(Animator anim)
    {
        this.anim = anim;
    }

    public void StartJump(int gameType, float jumpHigh, float jumpUpTime, float jumpStayTime, float jumpDownTime)
    {
        // The jump values must be stored before input is accepted, because Update and JumpAnim
        // read them.
        canJump = true;
        this.gameType = gameType;
        this.jumpHigh = jumpHigh / 10f;
        this.jumpUpTime = jumpUpTime;
        this.jumpStayTime = jumpStayTime;
        this.jumpDownTime = jumpDownTime;
        // Freezing position and rotation and turning off gravity lets JumpAnim place the transform
        // directly, without physics pulling it back.
        characterRigidbody.constraints = RigidbodyConstraints.FreezePosition | RigidbodyConstraints.FreezeRotation;
        characterRigidbody.useGravity = false;
        GameManager.GetSingleton().lineCtrl.ShowHeadIcons(gameType, GameManager.GetSingleton().game.nowScore);
    }

    public void EndJump()
    {
        canJump = false;
        ManagerDebug.Log("canjump : " + canJump);
    }

    public void ReStartJump()
    {
        canJump = true;
    }

    void Update()
    {
        if (canJump)
        {
            // While a finger is held down, touchCount stays above zero, so this is true on every
            // frame. The isJumping check below keeps a held touch from starting overlapping jumps.
            if (Input.GetMouseButtonDown(0) || Input.touchCount > 0)
            {
                ManagerDebug.Log("castle jump" + canJump);
                if (isJumping == false)
                {
                    // StartCoroutine runs JumpAnim up to its first yield at once, so isJumping is
                    // already true on the next frame.
                    jumpCoroutine = StartCoroutine(JumpAnim());
                }
            }
        }
        // The bound check runs only when the character is within the active game type and the game
        // has started.
        if(gameType == 0 && GameManager.GetSingleton().game.isStartGame)
        {
            if(gameObject.transform.position.x <= -3.6f || gameObject.transform.position.x >= 3.6f)
            {
                transform.SetParent(null);
                characterRigidbody.useGravity = true;
                characterRigidbody.constraints = RigidbodyConstraints.None;
                // The force is −100 times x along the x axis. At x = 4 it is (−400, 0, 0), and at
                // x = −4 it is (400, 0, 0).
                characterRigidbody.AddForce(Vector3.left * gameObject.transform.position.x * 100);
                GameManager.GetSingleton().game.OverGame();
                ManagerDebug.Log("die 1");
            }
                
        }
        if(anim == null)
        {
            // If no Animator has been passed in, this uses the one on the first child of the first
            // child.
            anim = transform.GetChild(0).GetChild(0).GetComponent<Animator>();
        }
        AnimatorStateInfo stateInfo = anim.GetCurrentAnimatorStateInfo(0);
        if (stateInfo.IsName("jumpUp") || stateInfo.IsName("JumpUp"))
        {
            // Playback speed is the state's reported length divided by the phase time. A length of
            // 0.5 with jumpUpTime 0.25 gives speed 2.
            anim.speed = stateInfo.length / jumpUpTime;
        }else if(stateInfo.IsName("jumpDown") || stateInfo.IsName("JumpDown"))
        {
            anim.speed = stateInfo.length / jumpDownTime;
        }else if(stateInfo.IsName("jumpStay") || stateInfo.IsName("JumpStay"))
        {
            anim.speed = stateInfo.length / jumpStayTime;
        }else
        {
            // Any other state plays at normal speed.
            anim.speed = 1;
        }
    }

    void FixedUpdate()
    {
    }

    public IEnumerator JumpAnim()
    {
        if (isJumping == false)
        {
            SoundController.GetSingleton().StartPlay("Sound/jump", false);
            isJumping = true;
            isUp = true;
            // The character is unparented so that a moving floor no longer carries it during the
            // jump.
            transform.SetParent(null);
            if (anim != null)
            {
                anim.SetBool("jump", true);
            }
            //上升
            float nowPosY = gameObject.transform.position.y;
            float posY;
            float nowTime = 0f;
            while (nowTime <= jumpUpTime)
            {
                // Each step adds one fixed tick and waits for the next physics step, so the rise
                // takes about jumpUpTime seconds. The time is added before the curve is evaluated,
                // so the final step clamps value to 1 and reaches the full height.
                nowTime += Time.fixedDeltaTime;
                float value = Mathf.Clamp(nowTime / jumpUpTime, 0, 1);
                // The cube-root curve rises quickly and then slows. At value 0.125 the height is
                // already half of jumpHigh.
                posY = jumpHigh * Mathf.Pow(value, 1 / 3f) + nowPosY;
                gameObject.transform.position = new Vector3(gameObject.transform.position.x, posY, gameObject.transform.position.z);
                yield return new WaitForFixedUpdate();
            }
            // The descent starts from wherever the rise ended.
            nowPosY = gameObject.transform.position.y;
            nowTime = 0;
            isUp = false;
            if (anim != null)
            {
                anim.SetBool("jump", false);
            }
            //下降
            while (nowTime <= jumpDownTime)
            {
                nowTime += Time.fixedDeltaTime;
                float value = Mathf.Clamp(nowTime / jumpDownTime, 0, 1);
                // The cube curve falls slowly and then speeds up. At value 0.5 the drop is
                // jumpHigh/8, and at value 1 the character is back at its take-off height.
                posY = nowPosY - jumpHigh * Mathf.Pow(value, 3);
                gameObject.transform.position = new Vector3(gameObject.transform.position.x, posY, gameObject.transform.position.z);
                yield return new WaitForFixedUpdate();
            }
            // The code reaches this point only if no landing called StopJump, so finishing the
            // descent means the character missed the floor. A score of 0 is spared.
            isJumping = false;
            if (gameType == 0 && GameManager.GetSingleton().game.isStartGame && GameManager.GetSingleton().game.nowScore != 0)
            {
                SoundController.GetSingleton().StartPlay("Sound/dead", false);
                characterRigidbody.useGravity = true;
                characterRigidbody.constraints = RigidbodyConstraints.None;
                Vector3 dieForce;
                // The push direction follows the parity of cubesCount and firstDirection. For
                // example, cubesCount 3 with firstDirection 0 gives (−50, −200, 0), and cubesCount
                // 4 gives (50, −200, 0).
                if(GameManager.GetSingleton().game.cubesCount % 2 == 1)
                {
                    if (ConfigData.normalMode.firstDirection == 0)
                    {
                        dieForce = new Vector3(-50, -200, 0);
                    }
                    else
                    {
                        dieForce = new Vector3(50, -200, 0);
                    }
                }else{
                    if (ConfigData.normalMode.firstDirection == 0)
                    {
                        dieForce = new Vector3(50, -200, 0);
                    }
                    else
                    {
                        dieForce = new Vector3(-50, -200, 0);
                    }
                }
                characterRigidbody.AddForce(dieForce);

                GameManager.GetSingleton().game.OverGame();
                ManagerDebug.Log("die 2");
            }
        }
    }

    public void StopJump()
    {
        // Without a stored coroutine there is nothing to stop, and isJumping is left unchanged.
        if (jumpCoroutine != null)
        {
            StopCoroutine(jumpCoroutine);
            isJumping = false;
        }
    }

    public void OnCollisionEnter(Collision collision)
    {
        // A disabled component still receives collision callbacks, so this return keeps an
        // inactive controller from reacting.
        if (enabled == false)
        {
            return;
        }
        if (GameManager.GetSingleton().game.isStartGame)
        {
            if(collision.gameObject.tag == "cubeObj")
            {
                if (isUp)
                {  //上升的时候碰撞，忽略
                    return;
                }
                // Setting isUp here makes any further floor contacts from the same landing be
                // ignored. The next JumpAnim sets it again and clears it only when its descent
                // begins.
                isUp = true;
                // Stopping the coroutine cancels the remaining descent and the missed-landing
                // death at its end.
                StopJump();
                GameManager.GetSingleton().game.AddScore(1);
                UIManagerMain.GetSingleton().mainHall.UpdateScore(GameManager.GetSingleton().game.nowScore);
                GameManager.GetSingleton().cameraCtrl.MoveToNewPosCastleMode(GameManager.GetSingleton().game.nowScore, 0.5f);
                characterRigidbody.transform.SetParent(collision.transform);
                // The offset is given in the floor's local space, so the character sits at the
                // floor's centre and follows it if the floor moves.
                characterRigidbody.transform.localPosition = new Vector3(0f, 0.08f, 0f);
                GameManager.GetSingleton().game.CreateCastleFloor();
                GameManager.GetSingleton().lineCtrl.ShowHeadIcons(gameType, GameManager.GetSingleton().game.nowScore);
            }else if(collision.gameObject.tag == "Monster")
            {
                SoundController.GetSingleton().StartPlay("Sound/dead", false);
                characterRigidbody.transform.SetParent(null);
                characterRigidbody.useGravity = true;
                characterRigidbody.constraints = RigidbodyConstraints.None;
                Vector3 vec = transform.position - collision.transform.position;
                // The push only takes the sign of the x offset: −1 when the character is left of
                // the monster, +1 otherwise. With y set to 0.3, a character on the left gets
                // (−200, 60, 0) applied at the first contact point.
                Vector3 dieForce = new Vector3(vec.x < 0 ? -1 : 1, 0.3f, 0f);
                characterRigidbody.AddForceAtPosition(dieForce * 200, collision.contacts[0].point);
                GameManager.GetSingleton().game.OverGame();
            }
        }
    }

    public void ShowPerfectParticle()
    {
        particle1.Play();
        particle2.Play();
    }

    public void PlayWinAnim()
    {
        StartCoroutine(playWin());
    }

    private IEnumerator playWin()
    {
        // The happy trigger fires half a second after the call.
        yield return new WaitForSeconds(0.5f);
        if(anim != null)
        {
            anim.SetTrigger("happy");
        }
    }

    /// <summary>
    /// 设置角色站在平台中间
    /// </summary>
    public void SetCharacterRightPosition()
    {
        // The current score is used as the child index, so floorContent needs more than nowScore
        // children. Otherwise GetChild throws.
        int index = GameManager.GetSingleton().game.nowScore;
        Transform newCube = floorContent.GetChild(index);
        for(int i = 0; i < newCube.childCount; i++)
        {
            // Every child of the floor is hidden except those named "Obj".
            if (newCube.GetChild(i).name != "Obj")
            {
                newCube.GetChild(i).gameObject.SetActive(false);
            }
        }
        // The character stands unturned on the floor.
        characterRigidbody.transform.eulerAngles = Vector3.zero;
        characterRigidbody.transform.position = newCube.position + Vector3.up * 0.06f;
        characterRigidbody.transform.SetParent(newCube);
        // The Rigidbody is frozen again, as in StartJump, so that the next jump can place the
        // transform by hand.
        characterRigidbody.constraints = RigidbodyConstraints.FreezePosition | RigidbodyConstraints.FreezeRotation;
        characterRigidbody.useGravity = false;
        GameManager.GetSingleton().game.CreateCastleFloor();
    }

    public Transform GetHitCube()
    {
        return hitCube;
    }
}
