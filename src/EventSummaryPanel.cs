/*
 * Fills a three-line star summary for a league event. It sets a description and three target
 * labels according to the event type, then three coin rewards taken from the event's victory
 * tiers. A caller such as LeagueNodeDetailsController activates the panel and calls SetData.
 */
using UnityEngine;

public class EventSummaryPanel : MonoBehaviour {

    public ControlLabel detailsLabel;

    public ControlLabel line1Target;
    public ControlLabel line2Target;
    public ControlLabel line3Target;

    public ControlNumberLabel line1Reward;
    public ControlNumberLabel line2Reward;
    public ControlNumberLabel line3Reward;

    // Use this for initialization
    void Start()
    {
    }

    /// <summary>
    /// The league argument is not read here. Each case casts the event to its concrete type and
    /// fills the labels from that type's star thresholds.
    /// </summary>
    public void SetData(League league, AbstractEvent leagueEvent)
    {
        // An event type with no case here leaves the description and target labels holding
        // whatever they showed before, while the rewards below are still written.
        switch (leagueEvent.EventType)
        {
            case RaceEventType.ClassicRace:
                {
                    var classicEvent = leagueEvent.GetAsType<ClassicRaceEvent>();

                    // Classic races show fixed localisation keys rather than numeric thresholds.
                    detailsLabel.text = LanguageKeys.EventDescClassic;
                    line1Target.text = LanguageKeys.EventOneStarClassic;
                    line2Target.text = LanguageKeys.EventTwoStarClassic;
                    line3Target.text = LanguageKeys.EventThreeStarClassic;
                }
                break;
            case RaceEventType.TimeExtension:
                {
                    var timeEvent = leagueEvent.GetAsType<TimeExtensionEvent>();

                    detailsLabel.text = LanguageKeys.EventDescTimeExtension;
                    // Time-extension targets are distances, formatted per star level from one to
                    // three.
                    line1Target.text = Utility.FormatDistanceString(timeEvent.distanceOneStar);
                    line2Target.text = Utility.FormatDistanceString(timeEvent.distanceTwoStar);
                    line3Target.text = Utility.FormatDistanceString(timeEvent.distanceThreeStar);
                }
                break;
            case RaceEventType.TimeTrial:
                {
                    var timeEvent = leagueEvent.GetAsType<TimeTrialEvent>();

                    detailsLabel.text = LanguageKeys.EventDescTimeTrial;
                    // Time-trial targets are times, formatted per star level from one to three.
                    line1Target.text = Utility.FormatTimeString(timeEvent.timeOneStar);
                    line2Target.text = Utility.FormatTimeString(timeEvent.timeTwoStar);
                    line3Target.text = Utility.FormatTimeString(timeEvent.timeThreeStar);
                }
                break;
        }

        // Tiers 1 to 3 feed the one-, two- and three-star lines, so resultTiers must hold at least
        // four entries; tier 0 is not shown.
        line1Reward.value = leagueEvent.victory.resultTiers[1].coins;
        line2Reward.value = leagueEvent.victory.resultTiers[2].coins;
        line3Reward.value = leagueEvent.victory.resultTiers[3].coins;
    }
}
