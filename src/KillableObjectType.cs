// What a player killed or would be killed as (see NetworkPlayerScript.SetKillableObjectType and OnKilledObject).
public enum KillableObjectType
{
	FriendlyFPS,
	EnemyFPS,
	FriendlyRacer,
	EnemyRacer,
	FriendlyPuzzle,
	EnemyPuzzle,
	FriendlyTurret,
	EnemyTurret
}
