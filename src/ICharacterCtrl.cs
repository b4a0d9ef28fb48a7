using UnityEngine;

/// <summary>
/// What GameManager.iCharacterCtrl is called with: the character controller of the selected mode.
/// </summary>
public interface ICharacterCtrl
{
    void SetAnim(Animator anim);
    void StartJump(int gameType, float jumpHigh, float jumpUpTime, float jumpStayTime, float jumpDownTime);
    void EndJump();
    void ReStartJump();
    void ShowPerfectParticle();
    void PlayWinAnim();
    void SetCharacterRightPosition();
}
