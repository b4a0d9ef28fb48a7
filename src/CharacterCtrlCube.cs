/*
 * Moves the player character for gameType 1 and other non-castle modes, using the same scripted
 * jump as the castle controller: a curve applied per physics tick while the Rigidbody is frozen.
 * OnCollisionEnter decides how each contact with a "cubeObj" object ends. A hit while rising or
 * from the side kills the character. A contact from above lands it: the character is parented to
 * the cube, and a new cube is scored once. Depending on the game and mode type, a landing may also
 * stop the cube, count a "perfect" alignment through cubeCtrl, or end the game with a win.
 * lastCube carries the previous landing between collisions, so both the scoring and the perfect
 * check depend on it being updated after each new landing.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CharacterCtrlCube : MonoBehaviour,ICharacterCtrl
{

    public Transform characterContent;
    public Animator anim;
    public Rigidbody characterRigidbody;
    public ParticleSystem particle1;
    public ParticleSystem particle2;

    public bool canJump;
    public int gameType;
    public float jumpHigh;
    public float jumpUpTime;
    public float jumpStayTime;
    public float jumpDownTime;
    public bool isJumping;
    public bool isUp;
    public Coroutine jumpCoroutine;
    /// <summary>
    /// The cube landed on most recently. It is used to skip repeat scoring on the same cube and to
    /// measure alignment for the perfect check.
    /// </summary>
    public Transform lastCube;
    /// <summary>
    /// Set to the cube that caused a rising or side death, and returned by GetHitCube.
    /// </summary>
    public Transform hitCube;

    void Awake()
    {
        characterContent = GameObject.Find("Character").transform;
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
        canJump = true;
        this.gameType = gameType;
        // Holds one tenth of the given height. For example, 20 becomes 2 world units.
        this.jumpHigh = jumpHigh / 10f;
        this.jumpUpTime = jumpUpTime;
        this.jumpStayTime = jumpStayTime;
        this.jumpDownTime = jumpDownTime;
        characterRigidbody.constraints = RigidbodyConstraints.FreezePosition | RigidbodyConstraints.FreezeRotation;
        characterRigidbody.useGravity = false;
        // The head icons start at score 0 here, while the castle controller passes the current
        // score.
        GameManager.GetSingleton().lineCtrl.ShowHeadIcons(gameType, 0);
    }

    public void EndJump()
    {
        canJump = false;
    }

    public void ReStartJump()
    {
        canJump = true;
    }

    public void TryJump(System.Action action)
    {
        if(canJump == true)
        {
            if(isJumping == false)
            {
                // The callback runs only when a jump will really start, and it runs just before
                // that jump begins.
                action();
                jumpCoroutine = StartCoroutine(JumpAnim());
            }
        }
    }

    void Update()
    {
        if (canJump)
        {
            // Holding a touch keeps this true on every frame, and isJumping stops a second
            // coroutine from starting.
            if (Input.GetMouseButtonDown(0) || Input.touchCount > 0)
            {
                if (isJumping == false)
                {
                    jumpCoroutine = StartCoroutine(JumpAnim());
                }
            }
        }
        if(gameType == 1 && GameManager.GetSingleton().game.isStartGame)
        {
            if(gameObject.transform.position.x <= -3.6f || gameObject.transform.position.x >= 3.6f)
            {
                transform.SetParent(null);
                characterRigidbody.useGravity = true;
                characterRigidbody.constraints = RigidbodyConstraints.None;
                // The push along x is −100·x. At x = 3.8 it is (−380, 0, 0).
                characterRigidbody.AddForce(Vector3.left * gameObject.transform.position.x * 100);
                GameManager.GetSingleton().game.OverGame();
            }
                
        }
        if(anim == null)
        {
            // If no Animator has been set, this takes the one on the first child of the first
            // child.
            anim = transform.GetChild(0).GetChild(0).GetComponent<Animator>();
        }
        AnimatorStateInfo stateInfo = anim.GetCurrentAnimatorStateInfo(0);
        if (stateInfo.IsName("jumpUp") || stateInfo.IsName("JumpUp"))
        {
            // Playback speed is the reported state length divided by the phase time. A length of
            // 0.6 with jumpUpTime 0.3 gives speed 2.
            anim.speed = stateInfo.length / jumpUpTime;
        }else if(stateInfo.IsName("jumpDown") || stateInfo.IsName("JumpDown"))
        {
            anim.speed = stateInfo.length / jumpDownTime;
        }else if(stateInfo.IsName("jumpStay") || stateInfo.IsName("JumpStay"))
        {
            anim.speed = stateInfo.length / jumpStayTime;
        }else
        {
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
            // The character is unparented so that the moving cube it stood on no longer carries
            // it.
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
                // The time is advanced before the curve is evaluated, so the last step clamps
                // value to 1 and reaches exactly jumpHigh above the start.
                nowTime += Time.fixedDeltaTime;
                float value = Mathf.Clamp(nowTime / jumpUpTime, 0, 1);
                // A cube-root rise: at value 0.125 the character is already halfway up.
                posY = jumpHigh * Mathf.Pow(value, 1 / 3f) + nowPosY;
                gameObject.transform.position = new Vector3(gameObject.transform.position.x, posY, gameObject.transform.position.z);
                yield return new WaitForFixedUpdate();
            }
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
                // A cubic fall: at value 0.5 it has dropped only jumpHigh/8, and at value 1 it is
                // back at its take-off height.
                posY = nowPosY - jumpHigh * Mathf.Pow(value, 3);
                gameObject.transform.position = new Vector3(gameObject.transform.position.x, posY, gameObject.transform.position.z);
                yield return new WaitForFixedUpdate();
            }
            // This point is reached only when no landing called StopJump. A score of 0 is spared.
            isJumping = false;
            if (gameType == 1 && GameManager.GetSingleton().game.isStartGame && GameManager.GetSingleton().game.nowScore!=0)
            {
                SoundController.GetSingleton().StartPlay("Sound/dead", false);
                characterRigidbody.useGravity = true;
                characterRigidbody.constraints = RigidbodyConstraints.None;
                Vector3 dieForce;
                // Odd cubesCount with firstDirection 0 pushes by (−50, −200, 0), and even
                // cubesCount pushes by (50, −200, 0). A non-zero firstDirection mirrors both.
                if(GameManager.GetSingleton().game.cubesCount % 2 == 1)
                {
                    if (ConfigData.normalMode.firstDirection == 0)
                    {
                        dieForce = new Vector3(-50, -200, 0);
                    }
                    else
                    {
                        dieForce = new Vector3(50,-200, 0);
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
            }
        }
    }

    public void StopJump()
    {
        if (jumpCoroutine != null)
        {
            // StopCoroutine ends the jump part-way, so the missed-landing death at the end of
            // JumpAnim never runs for a landed jump.
            StopCoroutine(jumpCoroutine);
            isJumping = false;
        }
    }

    public void OnCollisionEnter(Collision collision)
    {
        // Collision callbacks still arrive on a disabled component, so this return keeps an
        // inactive controller from reacting.
        if (enabled == false)
        {
            return;
        }
        if (GameManager.GetSingleton().game.isStartGame)
        {
            // This is the character's offset from the cube's origin. Its y value separates landing
            // on top from side hits, and the whole vector sets the direction of a death push.
            Vector3 vec = transform.position - collision.transform.position;
            if(collision.gameObject.tag == "cubeObj")       //碰撞到了cube
            {
                
                if (isUp)
                {  //上升的时候碰撞，死亡
                    // Any cube contact during the rise is fatal, whatever the offset.
                    hitCube = collision.transform;
                    SoundController.GetSingleton().StartPlay("Sound/dead", false);
                    characterRigidbody.useGravity = true;
                    characterRigidbody.constraints = RigidbodyConstraints.None;
                    // The push is 400 times the offset, applied at the first contact point, so the
                    // character is thrown away from the cube.
                    characterRigidbody.AddForceAtPosition(vec * 400, collision.contacts[0].point);
                    GameManager.GetSingleton().game.OverGame();
                }
                else if (vec.y > 0.15f)
                {   //下面碰撞，OK
                    StopJump();
                    // A cube is scored only the first time it is landed on in a row. Contacts with
                    // the same cube again only re-parent the character.
                    if (lastCube == null || lastCube != collision.transform)
                    {
                        GameManager.GetSingleton().game.AddScore(1);
                        // cubesCount is raised before the camera move and the mile check, so both
                        // see the new count.
                        GameManager.GetSingleton().game.cubesCount++;
                        UIManagerMain.GetSingleton().mainHall.UpdateScore(GameManager.GetSingleton().game.nowScore);
                        GameManager.GetSingleton().cameraCtrl.MoveToNewPos(GameManager.GetSingleton().game.cubesCount, 0.5f);
                        PlayerPrefs.SetInt("jumpCount", PlayerPrefs.GetInt("jumpCount") + 1);
                        transform.SetParent(collision.transform);
                        // Only the height is snapped to 0.35 in the cube's local space. The local
                        // x and z are kept, so off-centre landings stay off-centre.
                        transform.localPosition = new Vector3(transform.localPosition.x, 0.35f, transform.localPosition.z);
                        if(gameType == 1)
                        {
                            GameManager.GetSingleton().lineCtrl.ShowHeadIcons(gameType, GameManager.GetSingleton().game.nowScore);
                        }
                        else
                        {
                            CubeObj cube = collision.transform.GetComponent<CubeObj>();
                            // In types other than 1, the cube is stopped once it is landed on,
                            // which freezes its x position for the alignment check below.
                            cube.Stop();
                            if(GameManager.GetSingleton().game.modeType == 0)
                            {
                                // Perfect means the new cube's x is within 0.01 of the previous
                                // cube's. lastCube still holds the previous cube here, because it
                                // is updated only after this block.
                                if(lastCube != null && Mathf.Abs(lastCube.transform.position.x - collision.transform.position.x) < 0.01f)
                                {
                                    Vector3 vec1 = new Vector3(collision.transform.position.x, collision.transform.position.y + 0.35f, collision.transform.position.z);
                                    particle1.transform.position = vec1;
                                    particle2.transform.position = vec1;
                                    // The particles are placed 0.35 above the cube's origin, which
                                    // is the height the character is snapped to.
                                    GameManager.GetSingleton().cubeCtrl.SetPerfectCube(collision.gameObject);
                                    GameManager.GetSingleton().cubeCtrl.ShowPerfectColor();
                                }else{
                                    // A misaligned landing ends the perfect streak and restores
                                    // the cubes' normal material.
                                    GameManager.GetSingleton().cubeCtrl.ClearPerfectCube();
                                }
                            }else
                            {
                                // In non-zero mode types, the game is won once cubesCount reaches
                                // the target count.
                                if(GameManager.GetSingleton().game.cubesCount >= GameManager.GetSingleton().game.tollGate.mileScore)
                                {
                                    SoundController.GetSingleton().StartPlay("Sound/success", false);
                                    anim.SetTrigger("happy");
                                    GameManager.GetSingleton().game.OverGameWin();
                                }
                            }
                            GameManager.GetSingleton().lineCtrl.ShowHeadIcons(gameType, GameManager.GetSingleton().game.nowScore);
                        }
                        // Set last, so that the next landing compares against this cube.
                        lastCube = collision.transform;
                    }else
                    {
                        // A repeat contact with the same cube only re-seats the character on it.
                        // The score and camera are left unchanged.
                        transform.SetParent(collision.transform);
                        transform.localPosition = new Vector3(transform.localPosition.x, 0.35f, transform.localPosition.z);
                    }
                }else
                { //两侧碰撞，死亡
                    // A contact from the side while falling kills the character in the same way as
                    // a contact while rising.
                    hitCube = collision.transform;
                    SoundController.GetSingleton().StartPlay("Sound/dead", false);
                    characterRigidbody.useGravity = true;
                    characterRigidbody.constraints = RigidbodyConstraints.None;
                    characterRigidbody.AddForceAtPosition(vec * 400, collision.contacts[0].point);
                    GameManager.GetSingleton().game.OverGame();
                }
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
        if(anim != null)
        {
            anim.SetTrigger("happy");
        }else{
            ManagerDebug.Log("anim empty !");
        }
    }

    /// <summary>
    /// 设置角色站在平台中间
    /// </summary>
    public void SetCharacterRightPosition()
    {
        characterRigidbody.transform.eulerAngles = Vector3.zero;
        // The cube index is cubesCount, clamped to the last child of cubeCtrl below. For example,
        // with 10 children a count of 12 uses child 9.
        int index = GameManager.GetSingleton().game.cubesCount;
        //防止越界
        if (index >= GameManager.GetSingleton().cubeCtrl.transform.childCount)
        {
            index = GameManager.GetSingleton().cubeCtrl.transform.childCount - 1;
        }
        Transform newCube = GameManager.GetSingleton().cubeCtrl.transform.GetChild(index);
        //镜面模式，归中
        if(FileData.GetSelectTheme() == 2)
        {
            // With theme 2 the cube is moved to x = 0 before the character is placed on it.
            newCube.transform.position = new Vector3(0, newCube.transform.position.y, newCube.transform.position.z);
        }

        characterRigidbody.transform.position = newCube.position + Vector3.up * 0.35f;
        // The character is parented after being placed in world space, so it keeps that world
        // position and follows the cube afterwards.
        characterRigidbody.transform.SetParent(newCube);
        if(FileData.GetSelectTheme() == 1)
        {
            //边缘模式，限定范围
            Vector3 vec2 = newCube.transform.position;
            // A cube at or beyond ±3.6 is pulled back to ±3.5, and the character with it. For
            // example, x = −4 becomes −3.5, which lies inside the ±3.6 death bound checked in
            // Update.
            if (vec2.x <= -3.6)
            {
                vec2 = new Vector3(-3.5f, vec2.y, vec2.z);
            }
            else if (vec2.x >= 3.6)
            {
                vec2 = new Vector3(3.5f, vec2.y,vec2.z);
            }
            newCube.transform.position = vec2;
            characterRigidbody.transform.position = vec2 + Vector3.up * 0.35f;
        }
        // The Rigidbody is frozen again so that the next jump can place the transform by hand.
        characterRigidbody.constraints = RigidbodyConstraints.FreezePosition | RigidbodyConstraints.FreezeRotation;
        characterRigidbody.useGravity = false;
    }

    public Transform GetHitCube()
    {
        return hitCube;
    }
}
