/*
 * Registers itself with the reward mediator under a condition on Start, so the mediator can later
 * call Fire to animate the icon.
 */
using UnityEngine;

[AddComponentMenu("Frontend/Reward Noisy Icon")]
public class FrontendRewardNoisyIcon : MonoBehaviour
{
    public enum Condition
    {
        TimeRecord,
        ScoreRecord,
        TattooCashBonus,
        TotalCashBonus
    }

    FrontendRewardMediator myMediator;

    public Condition whatFiresMe = Condition.TotalCashBonus;

    // Use this for initialization
    void Start()
    {
        myMediator = FrontendRewardMediator.GetFromCustomisationCentral();
        myMediator.RegisterNoisyIcon(this, whatFiresMe);
    }

    /// <summary>
    /// When isVariableSprite is set, the sprite name is replaced and the atlas is swapped only if
    /// one is given; in every case an attached UITweener, if any, is played forward.
    /// </summary>
    public void Fire(bool isVariableSprite = false, string inSpriteName = null, UIAtlas inAtlas = null)
    {
        if (isVariableSprite)
        {
            UISprite mySprite = GetComponent<UISprite>();
            if (mySprite != null)
            {
                mySprite.spriteName = inSpriteName;
                if (inAtlas != null) { mySprite.atlas = inAtlas; }
                mySprite.MarkAsChanged();
            }
        }

        UITweener myTween = GetComponent<UITweener>();
        if (myTween != null)
        {
            myTween.Play(true);
        }
    }
}
