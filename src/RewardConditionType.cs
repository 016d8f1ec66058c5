/// <summary>
/// Counters are stored under the member name, so the names must not change.
/// </summary>
public enum RewardConditionType
{
	GamesPlayed,
	LandingsSuccessful,
	LandingsPerfect,
	LandingsGold,
	LandingsSilver,
	LandingsBronze,
	LandingsMiss,
	Crashes,
	HorribleCrashes,
	TutorialStarted,
	TutorialFinished,
	LikeFacebook,
	LikeTwitter,
	RateApp,
	EventFinished,
	EventFinishedWithGold,
	EventFinishedWithSilver,
	EventFinishedWithBronze,
	LevelFinishedWithGold,
	LevelFinishedWithSilver,
	LevelFinishedWithBronze,
	OverallAccuracy,
	StormLandings,
	MultipleLandingsSuccessful
}
