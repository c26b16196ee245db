/// <summary>
/// Builds slot machine analytics events and submits them through the shared submitter. Every send
/// except the user update first rebuilds the shared attribute fields from the current session, the
/// machine's consecutive-use count, and the save handler's attempts and timing statistics. It then
/// wraps a subset of those fields, plus any event-specific values, into the event. The user update
/// event reads the save handler's running totals directly instead.
/// </summary>
public class SlotMachineAnalyticsSender
{
    /// <summary>
    /// Snapshots rebuilt by UpdateCommonAnalyticsAtributes; they hold whatever values the last send
    /// read.
    /// </summary>
    private AnalyticsAttributes.SlotConsecutivePlay slotConsequtivePlay;
    private AnalyticsAttributes.SlotCurrentAttempts slotCurrentAttempts;
    private AnalyticsAttributes.SlotAverageTimeBetweenOpen slotAverageTimeBetweenOpen;
    private AnalyticsAttributes.SlotMinTimeBetweenOpen slotMinTimeBetweenOpen;
    private AnalyticsAttributes.SlotMaxTimeBetweenOpen slotMaxTimeBetweenOpen;
    private AnalyticsAttributes.SlotAverageTimeBetweenOpenWithMultiplier slotAverageTimeBetweenOpenWithMultiplier;
    private AnalyticsAttributes.SlotMinTimeBetweenOpenWithMultiplier slotMinTimeBetweenOpenWithMultiplier;
    private AnalyticsAttributes.SlotMaxTimeBetweenOpenWithMultiplier slotMaxTimeBetweenOpenWithMultiplier;
    private AnalyticsAttributes.SessionID sessionID;
    private FrontendSlotMachine frontendSlotMachine;
    private SlotMachineSaveLoadHandler saveLoadHandler;

    public SlotMachineAnalyticsSender(FrontendSlotMachine frontendSlotMachine, SlotMachineSaveLoadHandler saveLoadHandler)
    {
        this.frontendSlotMachine = frontendSlotMachine;
        this.saveLoadHandler = saveLoadHandler;
    }

    /// <summary>
    /// Must run before each event is built, or the event carries values from the previous send, or
    /// null fields before the first send.
    /// </summary>
    private void UpdateCommonAnalyticsAtributes()
    {
        sessionID = new AnalyticsAttributes.SessionID(AnalyticsSubmitter.SessionID);
        slotConsequtivePlay = new AnalyticsAttributes.SlotConsecutivePlay(frontendSlotMachine.ConsecutiveUses);
        slotAverageTimeBetweenOpen = new AnalyticsAttributes.SlotAverageTimeBetweenOpen(saveLoadHandler.AverageHoursBetweenUses);
        slotCurrentAttempts = new AnalyticsAttributes.SlotCurrentAttempts(saveLoadHandler.attemptsLeft);
        slotMinTimeBetweenOpen = new AnalyticsAttributes.SlotMinTimeBetweenOpen(saveLoadHandler.MinHoursBetweenOpen);
        slotMaxTimeBetweenOpen = new AnalyticsAttributes.SlotMaxTimeBetweenOpen(saveLoadHandler.MaxHoursBetweenOpen);
        slotAverageTimeBetweenOpenWithMultiplier = new AnalyticsAttributes.SlotAverageTimeBetweenOpenWithMultiplier(saveLoadHandler.AverageHoursBetweenOpenWithMultiplier);
        slotMinTimeBetweenOpenWithMultiplier = new AnalyticsAttributes.SlotMinTimeBetweenOpenWithMultiplier(saveLoadHandler.MinHoursBetweenOpenWithMultiplier);
        slotMaxTimeBetweenOpenWithMultiplier = new AnalyticsAttributes.SlotMaxTimeBetweenOpenWithMultiplier(saveLoadHandler.MaxHoursBetweenOpenWithMultiplier);
    }

    /// <summary>
    /// Sends only the session, consecutive uses and attempts left.
    /// </summary>
    public void SendOpenAnalyticsEvent()
    {
        UpdateCommonAnalyticsAtributes();
        SlotMachineOpenEvent openEvent = new SlotMachineOpenEvent(sessionID, slotConsequtivePlay, slotCurrentAttempts);
        AnalyticsSubmitter.Instance.Submit(openEvent);
    }
    
    /// <summary>
    /// Adds the average, minimum and maximum hours between opens, both plain and with multiplier,
    /// to the three common attributes.
    /// </summary>
    public void SendOpenAverageDataAnalyticsEvent()
    {
        UpdateCommonAnalyticsAtributes();
        SlotMachineOpenAverageDataEvent openAverageDataEvent =
            new SlotMachineOpenAverageDataEvent(sessionID, slotConsequtivePlay, slotCurrentAttempts, slotAverageTimeBetweenOpen, slotMinTimeBetweenOpen, slotMaxTimeBetweenOpen,
                slotAverageTimeBetweenOpenWithMultiplier, slotMinTimeBetweenOpenWithMultiplier, slotMaxTimeBetweenOpenWithMultiplier);
        AnalyticsSubmitter.Instance.Submit(openAverageDataEvent);
    }

    /// <summary>
    /// Same three common attributes as the open event, under the close event type.
    /// </summary>
    public void SendClosedAnalyticsEvent()
    {
        UpdateCommonAnalyticsAtributes();
        SlotMachineCloseEvent closeEvent = new SlotMachineCloseEvent(sessionID, slotConsequtivePlay, slotCurrentAttempts);
        AnalyticsSubmitter.Instance.Submit(closeEvent);
    }

    /// <summary>
    /// The flag is recorded as whether cash was bought before the attempt purchase.
    /// </summary>
    public void SendAttemptAddedEvent(bool boughtCoins)
    {
        UpdateCommonAnalyticsAtributes();
        SlotMachineAttemptAddedEvent attemptAddedEvent = new SlotMachineAttemptAddedEvent(sessionID, slotConsequtivePlay, slotCurrentAttempts, new AnalyticsAttributes.SlotBoughtCashBeforeAttemptPurchase(boughtCoins));
        AnalyticsSubmitter.Instance.Submit(attemptAddedEvent);
    }

    /// <summary>
    /// The three reel values are sent together as the win combination, alongside the gold and cash
    /// won.
    /// </summary>
    public void SendUsedEvent(int reelA, int reelB, int reelC, int goldAmount, int cashAmount)
    {
        UpdateCommonAnalyticsAtributes();
        SlotMachineUsedEvent usedEvent = new SlotMachineUsedEvent(sessionID, slotConsequtivePlay, slotCurrentAttempts,
            new AnalyticsAttributes.SlotWinCombination(reelA, reelB, reelC),
            new AnalyticsAttributes.SlotGoldWinAmount(goldAmount),
            new AnalyticsAttributes.SlotCashWinAmount(cashAmount));
        AnalyticsSubmitter.Instance.Submit(usedEvent);
    }

    /// <summary>
    /// Skips the common refresh, so the shared fields are left unchanged. The event carries
    /// lifetime gold won, cash won and cash spent, with no session attribute.
    /// </summary>
    public void SendSlotUserUpdateEvent()
    {
        AnalyticsAttributes.SlotGoldWinAmount goldWinAmount = new AnalyticsAttributes.SlotGoldWinAmount(saveLoadHandler.TotalSlotGoldEarned);
        AnalyticsAttributes.SlotCashWinAmount cashWinAmount = new AnalyticsAttributes.SlotCashWinAmount(saveLoadHandler.TotalSlotCashEarned);
        AnalyticsAttributes.SlotCashSpentAmount cashSpentAmount = new AnalyticsAttributes.SlotCashSpentAmount(saveLoadHandler.TotalSlotCashSpent);
        AnalyticsSubmitter.Instance.Submit(new SlotMachineUserUpdateAnalyticsEvent(goldWinAmount, cashWinAmount, cashSpentAmount));
    }
}
