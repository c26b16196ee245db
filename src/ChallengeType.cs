/// <summary>
/// How a Challenge is judged: by count (Standard), against its time limit (TimeTrial), by finishing the
/// level (LevelCompletion) or as one of a floor's objectives (MultipleObjective).
/// </summary>
public enum ChallengeType
{
	Standard,
	TimeTrial,
	LevelCompletion,
	MultipleObjective,
}
