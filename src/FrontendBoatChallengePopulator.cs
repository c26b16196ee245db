/*
 * Holds label references for the easy, medium and hard boat challenges, plus two text formatters;
 * Start and Update are empty. FormatTime(15) gives "+15s", and FormatMoney puts NGUI colour markup
 * in front of the number.
 */
using UnityEngine;

public class FrontendBoatChallengePopulator : MonoBehaviour
{
    public UILabel easyDescription;

    public UILabel easyTimeBonus;

    public UILabel easyRewardAmount;

    public UILabel mediumDescription;

    public UILabel mediumTimeBonus;

    public UILabel mediumRewardAmount;

    public UILabel hardDescription;

    public UILabel hardTimeBonus;

    public UILabel hardRewardAmount;

    private void Start()
    {
    }

    private string FormatMoney(int amount)
    {
        return "[FFFFFF]{[-][D8D4D5]" + amount;
    }

    private string FormatTime(int amount)
    {
        return string.Format("+{0}s", amount);
    }

    private void Update()
    {
    }
}
