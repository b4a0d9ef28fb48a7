using UnityEngine;

/// <summary>
/// What GameManager.iCharaterCtrl is called with: the character controller of the selected mode.
/// </summary>
public interface ICharacterCtrl
{
    void SetAnim(Animator anim);
    void StartJump(int gameType, float jumpHigh, float jumpUpTime, float jumpStayTime, float jumpDownTime);
    void EndJump();
    void ReStartJump();
    void ShowPerfactParticle();
    void PlayWinAnim();
    void SetCharacterRightPosition();
}
